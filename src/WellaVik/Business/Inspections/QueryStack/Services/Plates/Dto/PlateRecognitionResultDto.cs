/*
 * Holds recognized plate text and its image region, left null when no box is known.
 */
using WellaVik.Common.Drawings;

namespace WellaVik.Business.Inspections.QueryStack.Services.Plates.Dto
{
    public class PlateRecognitionResultDto
    {
        public string Plate { get; set; }
        public Rectangle? Region
        {
            get; set;
        }
    }

}
