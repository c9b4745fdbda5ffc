/*
 * An empty data contract that serializes with no members.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UpdatedInspectionForm
    {
    }
}
