/*
 * Asks for the inspection forms updated since DateFrom, in a given language.
 */
using System.Runtime.Serialization;
using System;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UpdatedInspectionFormListInfo
    {
        public UpdatedInspectionFormListInfo()
        {
        }

		[DataMember]
		public string LanguageCode{ get; set; }

		/// <summary>
		/// Non-nullable, so an omitted date arrives as DateTime.MinValue.
		/// </summary>
		[DataMember]
		public DateTime DateFrom { get; set; }
    }
}
