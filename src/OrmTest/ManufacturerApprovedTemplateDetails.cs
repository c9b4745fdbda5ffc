/*
 * Local record of a manufacturer-approved template lookup for a KBA or VIN, with the linked
 * template id. NameDetails and the server result are not stored as columns; the result is
 * persisted only through its JSON property.
 */
using RepairLibrary.DataContract.API.Mobile.New;
using SQLite;
using WellaVik.Common.Helpers;

namespace OrmTest
{
	public class ManufacturerApprovedTemplateDetails : SqliteEntityBase
	{
		static readonly JsonSerializerImplementation _Serializer = new JsonSerializerImplementation();

		public string ForKba { get; set; }
		public string ForVin { get; set; }
		public int? InspectionFormTemplateId { get; set; }

		[Ignore]
		public ManufacturerApprovedTemplateNameDetails NameDetails { get; set; }

		/// <summary>
		/// The last server answer, held as an object and stored as its JSON (LastReceivedVechicleDataJson).
		/// </summary>
		[Ignore]
		public ManufacturerApprovedTemplateResult LastReceivedVechicleData { get; set; }

		public string LastReceivedVechicleDataJson
		{
			// The getter serializes on every read and the setter parses on every write. A null on
			// either side stays null, so the column is NULL while no answer is held.
			get { return LastReceivedVechicleData == null ? null : _Serializer.Serialize(LastReceivedVechicleData); }
			set { LastReceivedVechicleData = value == null ? null : _Serializer.Deserialize<ManufacturerApprovedTemplateResult>(value); }
		}
	}
}
