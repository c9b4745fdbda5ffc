/*
 * Returns technician signature info; the inspection id is nullable, so a call may pass none.
 */
using WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Media;

namespace WellaVik.Business.Inspections.QueryStack.Services.Inspections.Media;

public interface IInspectionSignatureQueryService
{
    SignatureInfoDto GetTechnicianSignatureInfo(int? inspectionId);
}
