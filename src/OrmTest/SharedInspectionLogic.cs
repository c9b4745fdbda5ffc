/*
 * Copies inspections shared on the server into the local database, and fills an inspection's
 * customer and plates from an order found by VIN. Refresh searches the server, fetches each hit's
 * data and passes it to Apply. Apply, in one database operation, finds or creates the local copy,
 * overwrites its header and rebuilds its items from the server list. IsRefreshing stays true for
 * the whole run.
 */
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.Logic;
using WellaVik.DataContract.Api.Mobile.New;
using WellaVik.WcfClient.Clients.Interfaces;
using WellaVik.WcfClient.Dto.SharedInspections;

namespace OrmTest
{
	/// <summary>
	/// Local copies of the inspections the shop shares on the server (each keeps the server id in
	/// OriginalInspectionId), and the order data found for a VIN.
	/// </summary>
	public static class SharedInspectionLogic
	{
		static bool _IsRefreshing;

		public static bool IsRefreshing
		{
			get { return _IsRefreshing; }
			private set
			{
				// Returns early when the value is unchanged, so IsRefreshingChanged fires only on
				// real transitions; the sender is null because the class is static.
				if (_IsRefreshing == value)
					return;

				_IsRefreshing = value;
				IsRefreshingChanged?.Invoke(null, EventArgs.Empty);
			}
		}

		public static event EventHandler IsRefreshingChanged;

		public static event EventHandler<InspectionRefreshedFromServerEventArgs> InspectionRefreshedFromServer;

		public static void RefreshFromServer()
		{
			Refresh(null);
		}

		public static void RefreshSingleFromServer(string roNumber)
		{
			Refresh(roNumber);
		}

		/// <summary>
		/// Writes the customer and the plates of the order found for the inspection's VIN.
		/// </summary>
		public static void UpdateInspectionByRepairOrderByVin(Inspection inspection, RepairOrderByVin repairOrder)
		{
			if (repairOrder == null)
				return;

			DbContext.RunDbOperation(() =>
			{
				// Reuses the inspection's customer row or starts one tied to its id; every contact
				// field is then overwritten, even with empty values from the order.
				var consumer = InspectionConsumerInfoLogic.GetForInspection(inspection.Id) ?? new InspectionConsumerInfo { InspectionId = inspection.Id };
				consumer.FirstName = repairOrder.ConsumerFirstName;
				consumer.LastName = repairOrder.ConsumerLastName;
				consumer.Email = repairOrder.Email;
				consumer.Phone = repairOrder.MobileNumber;
				consumer.Landline = repairOrder.LandLine;
				InspectionConsumerInfoLogic.Save(consumer);

				// Plates change only when the order has some, so empty order plates never wipe the
				// inspection's own.
				if (!string.IsNullOrEmpty(repairOrder.Plates))
				{
					inspection.Plates = repairOrder.Plates;
					InspectionLogic.Save(inspection);
				}
			});
		}

		/// <summary>
		/// Fetches the shared inspections (all, or those of one order number) and stores each; the
		/// inspection being edited here is left as it is.
		/// </summary>
		static void Refresh(string roNumber)
		{
			try
			{
				IsRefreshing = true;
				ISharedInspectionsClient client = new CM4LibraryMobileClient();
				var found = client.SearchInspection(new SearchInspectionInfo { RoNumber = roNumber });
				foreach (var info in found?.InspectionList ?? new List<SharedInspectionInfo>())
				{
					var data = client.GetInspectionData(new InspectionDataInfo { InspectionId = info.InspectionId });
					// Unfetchable data, an error code, or Apply declining the row all skip the
					// event and move on to the next inspection.
					if (data == null || data.ErrorCode != MobileApiErrorCode.Ok || !Apply(data))
						continue;

					InspectionRefreshedFromServer?.Invoke(null, new InspectionRefreshedFromServerEventArgs(data.RoNumber));
				}
			}
			finally
			{
				// In finally so a throwing client call still clears the flag.
				IsRefreshing = false;
			}
		}

		static bool Apply(InspectionDataResult data)
		{
			return DbContext.RunDbOperation(() =>
			{
				// Matched by server id, so repeated refreshes update one local copy instead of
				// adding rows.
				var inspection = DbContext.DB.Table<Inspection>().Where(x => x.OriginalInspectionId == data.InspectionId).FirstOrDefault()
					?? new Inspection { OriginalInspectionId = data.InspectionId };
				// A new copy has Id 0 and can't be the edited one; the edited inspection is left
				// alone and Apply returns false.
				if (inspection.Id != 0 && inspection.Id == InspectionEditLogic.EditedInspectionId)
					return false;

				inspection.RoNumber = data.RoNumber;
				inspection.Vin = data.Vin;
				inspection.Plates = data.Plates;
				inspection.Mileage = data.Mileage;
				inspection.Status = InspectionStatus.InCloud;
				InspectionLogic.Save(inspection);

				// Old items are deleted before the server's are added, so the item list is
				// replaced, not appended to.
				foreach (var old in InspectionItemLogic.GetShortInspectionItemInfoList(inspection.Id))
					InspectionItemLogic.Delete(InspectionItemLogic.GetById(old.InspectionItemId));
				foreach (var serverItem in data.ItemList ?? new List<SharedInspectionItem>())
				{
					var type = InspectionTypeLogic.GetByServerId(serverItem.RepairTypeId);
					if (type == null)
					{
						type = new InspectionType { ServerId = serverItem.RepairTypeId, Name = serverItem.RepairName };
						InspectionTypeLogic.Save(type);
					}
					var item = new InspectionItem { InspectionId = inspection.Id, InspectionTypeId = type.Id, Priority = ToPriority(serverItem.Priority) };
					InspectionItemLogic.Save(item);
					InspectionItemCommentLogic.BulkUpdate(item, (serverItem.Comments ?? new List<string>()).Select(x => new CommentBase { Text = x }).ToList(), new List<InspectionItemComment>());
				}
				return true;
			});
		}

		/// <summary>
		/// Example: Med maps to Yellow; any level not listed falls to Other.
		/// </summary>
		static InspectionItemPriority ToPriority(PriorityLevel level)
		{
			switch (level)
			{
				case PriorityLevel.Urgent:
					return InspectionItemPriority.Red;
				case PriorityLevel.Med:
					return InspectionItemPriority.Yellow;
				case PriorityLevel.Low:
					return InspectionItemPriority.Green;
				default:
					return InspectionItemPriority.Other;
			}
		}
	}
}
