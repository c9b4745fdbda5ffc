/*
 * Adds no members to the repair-type comment; only its contract name differs from the base.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class MileageComment : RepairTypeComment
    {
    }
}
