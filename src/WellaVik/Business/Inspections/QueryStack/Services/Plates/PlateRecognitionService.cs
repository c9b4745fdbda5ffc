/*
 * Sends image bytes to the plate recognizer web service and turns its first result into a
 * PlateRecognitionResultDto. A missing response, a non-default status or an empty result set
 * yields null rather than an exception.
 */
using System.Linq;
using System.Threading.Tasks;
using WellaVik.Business.Inspections.QueryStack.Services.Plates.Dto;
using WellaVik.Common.Drawings;
using WellaVik.DataContract.WebApi.External.PlateRecognizerApi;

namespace WellaVik.Business.Inspections.QueryStack.Services.Plates
{
    public class PlateRecognitionService : IPlateRecognitionService
    {
        private readonly IPlateRecognizerApiWebService _plateRecognizerApiWebService;

        public PlateRecognitionService(IPlateRecognizerApiWebService plateRecognizerApiWebService)
        {
            _plateRecognizerApiWebService = plateRecognizerApiWebService ?? throw new System.ArgumentNullException(nameof(plateRecognizerApiWebService));
        }

        public async Task<PlateRecognitionResultDto?> Recognize(byte[] jpg)
        {
            // The second argument is a fixed literal, so callers cannot choose it.
            var response = await _plateRecognizerApiWebService.Recognize(jpg, "mx");

            // Any status other than its type's default value is treated as failure.
            if (response == null || response.Status != default)
                return null;

            // Only the first result is used; any later ones are ignored.
            var item = response.Results?.FirstOrDefault();

            if (item == null)
                return null;

            var dto = new PlateRecognitionResultDto
            {
                Plate  = item.Plate,
            };

            if (item.Box != null)
            {
                // Corners become origin plus size, e.g. Xmin 10, Ymin 20, Xmax 110, Ymax 70 gives
                // 10, 20, 100, 50.
                dto.Region = new Rectangle(
                    item.Box.Xmin, 
                    item.Box.Ymin,
                    item.Box.Xmax - item.Box.Xmin,
                    item.Box.Ymax - item.Box.Ymin);
            }


            return dto;
        }
    }
}
