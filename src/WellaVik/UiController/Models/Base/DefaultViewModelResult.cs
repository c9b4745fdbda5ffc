/*
 * Data-contract result whose only member records whether a view model made changes.
 */
using System.Runtime.Serialization;

namespace WellaVik.UiController.Models.Base
{
    [DataContract]
    public class DefaultViewModelResult
    {
        [DataMember]
        public bool HasChanges { get; set; }
    }
}
