using System.Collections.Generic;

using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;

namespace WellaVik.Business.Inspections.QueryStack.Services.Estimates.Dto
{
	/// <summary>
	/// DTO for list of entites
	/// </summary>	 
	public class GroupListDto
	{
		/// <summary>
		/// Gets or sets the inspection item name.
		/// </summary>
		/// <value>
		/// The inspection item name.
		/// </value>
		public string InspectionItemName { get; set; } = string.Empty;

		/// <summary>
		/// Need refresh from server
		/// </summary>
		public bool NeedRefreshFromServer { get; set; }

		/// <summary>
		/// List of entity instances
		/// </summary>
		public IList<GroupDto> Groups { get; set; }

		/// <summary>
		/// Status Code Of Response
		/// </summary>
		public GroupListResultStatusCode Status { get; set; }
	}
}
