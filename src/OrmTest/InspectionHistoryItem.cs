/*
 * A flat summary of one inspection for a history list: order, vehicle, customer, team members and
 * tower. It does not derive from SqliteEntityBase and is not one of DbContext's tables.
 */
using System;

namespace OrmTest
{
	public class InspectionHistoryItem
	{
		/// <summary>
		/// Id of the Inspection row this entry describes.
		/// </summary>
		public int InspectionId { get; set; }
		public string RoNumber { get; set; }
		public string Vin { get; set; }
		public string Plates { get; set; }
		public string VehicleModel { get; set; }
		public int? VehicleYear { get; set; }
		public string CustomerFirstName { get; set; }
		public string CustomerLastName { get; set; }
		public string InChargeTeamMemberFullName { get; set; }
		public string InChargeTeamMemberInitials { get; set; }
		public string AssignedToTeamMemberFullName { get; set; }
		public string AssignedToTeamMemberInitials { get; set; }
		public DateTime Date { get; set; }
		public InspectionStatus Status { get; set; }
		public string TowerNumber { get; set; }
		public string TowerColor { get; set; }
	}
}
