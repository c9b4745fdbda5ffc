using System.Collections.Generic;
using System.Linq;
using RepairLibrary.DataContract.API.Mobile.New;

namespace OrmTest
{
	/// <summary>
	/// The shop's team members, mirrored from the server.
	/// </summary>
	public static class TeamMemberLogic
	{
		private const string AllName = "All";
		private static readonly SqliteRepository<TeamMember> _Repository = new SqliteRepository<TeamMember>();

		/// <summary>
		/// The "all team members" choice: Id 0, never stored.
		/// </summary>
		public static TeamMember GetAllValue()
		{
			return new TeamMember { FullName = AllName };
		}

		public static IList<TeamMember> GetSortedByFullName()
		{
			return _Repository.GetAll().OrderBy(x => x.FullName).ToList();
		}

		public static void Save(TeamMember teamMember)
		{
			_Repository.Save(teamMember);
		}

		/// <summary>
		/// Stores the server's active members (names and titles by server id; a new member takes the
		/// server's notification flag, a known one keeps the local choice) and drops the others.
		/// </summary>
		public static MobileApiResult RefreshFromServer()
		{
			var result = new CM4LibraryMobileClient().GetTeamMemberList();
			if (result == null || result.ErrorCode != MobileApiErrorCode.Success || result.TeamMemberList == null)
				return result;

			var active = result.TeamMemberList.Where(x => x.IsActive).ToList();
			DbContext.RunDbOperation(() =>
			{
				var stored = _Repository.GetAll();
				foreach (var old in stored.Where(x => active.All(a => a.Id != x.ServerId)))
					_Repository.Delete(old);

				foreach (var dto in active)
				{
					var member = stored.FirstOrDefault(x => x.ServerId == dto.Id)
						?? new TeamMember { ServerId = dto.Id, CanReceiveUploadNotifications = dto.CanReceiveUploadNotifications };
					member.FullName = dto.Name;
					member.Initials = dto.Initials;
					member.JobTitle = dto.JobTitle;
					_Repository.Save(member);
				}
			});
			return result;
		}
	}
}
