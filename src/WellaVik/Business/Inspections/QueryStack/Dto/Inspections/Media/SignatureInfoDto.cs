/*
 * Describes a signature image for an inspection: its file path, an image rectangle and a flag
 * saying whether a signature exists.
 */
using WellaVik.Common.Drawings;

namespace WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Media;

public class SignatureInfoDto
{
    public int InspectionId { get; set; }
    public string FilePath { get; set; }
    public Rectangle ImageRectangle { get; set; }
    public bool HasSignature { get; set; }
}
