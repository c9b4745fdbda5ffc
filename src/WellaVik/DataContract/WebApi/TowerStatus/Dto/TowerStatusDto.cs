/*
 * Holds a tower's availability and the order using it, with no serialization attributes.
 */
using System.Runtime.Serialization;

namespace WellaVik.DataContract.WebApi.TowerStatus.Dto
{
    public class TowerStatusDto
    {
        public bool IsAvailable { get; set; }
        public string UsedByOrder { get; set; }
    }
}
