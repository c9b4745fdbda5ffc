/*
 * Recognizes a plate asynchronously from a JPEG image passed as raw bytes.
 */
using WellaVik.Business.Inspections.QueryStack.Services.Plates.Dto;
using System.Threading.Tasks;

namespace WellaVik.Business.Inspections.QueryStack.Services.Plates;

public interface IPlateRecognitionService
{
    Task<PlateRecognitionResultDto> Recognize(byte[] jpg);
}
