/*
 * Async licence plate recognition from raw image bytes, with the regions passed as a single
 * string.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.External.PlateRecognizerApi.Dto;

namespace WellaVik.DataContract.WebApi.External.PlateRecognizerApi
{
    public interface IPlateRecognizerApiWebService
    {
        Task<PlaterecognizerData> Recognize(byte[] imageBytes, string regions);
    }
}
