/*
 * Models a plate recognition reply: a status plus a list of results, each giving the plate text, a
 * region code and a bounding box.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace WellaVik.DataContract.WebApi.External.PlateRecognizerApi.Dto
{
    public class PlaterecognizerData
    {

        public List<PlaterecognizerDataResult> Results { get; set; }
        public PlaterecognizerResultStatus Status { get; set; }
    }
    public class PlaterecognizerDataResult
    {
        public PlaterecognizerDataBox Box{ get; set; }
        public string Plate { get; set; }
        public PlaterecognizerDataRegion Region { get; set; }

    }

    /// <summary>
    /// Box edges are given as minimum and maximum coordinates on each axis, so width is Xmax minus
    /// Xmin; for example, Xmin 10 and Xmax 110 give 100.
    /// </summary>
    public class PlaterecognizerDataBox
    {
        public int Xmin { get; set; }
        public int Xmax { get; set; }
        public int Ymin { get; set; }
        public int Ymax { get; set; }
    }

    public class PlaterecognizerDataRegion
    {
        public string Code { get; set; }
    }
}
