using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    /// <summary>
    /// Adds no members to the repair-type comment; only its contract name differs from the base.
    /// </summary>
    [DataContract]
    public class PlatesComment : RepairTypeComment
    {
    }
}
