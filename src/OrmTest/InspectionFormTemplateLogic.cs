using System.Linq;
using WellaVik.Common.Constants;

namespace OrmTest
{
	public static class InspectionFormTemplateLogic
	{
		static SqliteRepository<InspectionFormTemplate> _InspectionFormTemplateRepository = new SqliteRepository<InspectionFormTemplate>();
		static bool _IsRefreshing;

		/// <summary>
		/// True while templates and types are refreshed from the server.
		/// </summary>
		public static bool IsRefreshing
		{
			get { return _IsRefreshing; }
			internal set
			{
				if (_IsRefreshing == value)
					return;

				_IsRefreshing = value;
				IsRefreshingChanged?.Invoke(null, EventArgs.Empty);
			}
		}

		public static event EventHandler IsRefreshingChanged;

		public static event EventHandler SelectedInspectionFormTemplateChanged;

		/// <summary>
		/// The first stored template of the shop's own (not a manufacturer-approved one), or null.
		/// </summary>
		public static InspectionFormTemplate GetAnyTemplate()
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<InspectionFormTemplate>().
					Where(x => !x.IsManufacturerApprovedTemplate).
					FirstOrDefault();
			}
		}

		public static InspectionFormTemplate GetByServerId(int serverTemplateId)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<InspectionFormTemplate>().
					Where(x => x.ServerTemplateId == serverTemplateId).
					FirstOrDefault();
			}
		}

		public static InspectionFormTemplate GetById(int id)
		{
			return _InspectionFormTemplateRepository.GetById(id);
		}

		public static IList<InspectionFormTemplate> GetAll()
		{
			return _InspectionFormTemplateRepository.GetAll();
		}

		public static void Save(InspectionFormTemplate template)
		{
			_InspectionFormTemplateRepository.Save(template);
		}

		/// <summary>
		/// Deletes the template with its systems and their links to types.
		/// </summary>
		public static void Delete(InspectionFormTemplate template)
		{
			DbContext.RunDbOperation(() =>
			{
				DeleteSystems(template.Id);
				_InspectionFormTemplateRepository.Delete(template);
			});
		}

		/// <summary>
		/// The template the checklist of the inspection uses (the rules of InspectionSystemLogic.GetForInspection).
		/// </summary>
		public static InspectionFormTemplate GetSelectedForInspection(Inspection inspection)
		{
			int? id = null;
			if (inspection.ManufacturerApprovedTemplateId.HasValue && inspection.IsManufacturerApprovedTemplateSelected)
				id = ManufacturerApprovedTemplateLogic.GetById(inspection.ManufacturerApprovedTemplateId.Value)?.InspectionFormTemplateId;
			else if (UserSettingsLogic.Instance.UsePreviousInspectionForm)
				id = inspection.SelectedInspectionFormTemplateId;

			return GetById(id ?? UserSettingsLogic.Instance.SelectedInspectionFormTemplateId);
		}

		/// <summary>
		/// The shop's templates for the edited inspection, and (where the shop uses them) its
		/// manufacturer-approved one: the stored template once the server gave one, else an unsaved
		/// (fake) entry holding the details of the search so far.
		/// </summary>
		public static IList<InspectionFormTemplate> GetForCurrentlyEditedInspection(out InspectionFormTemplate selected)
		{
			var inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
			var templates = GetAll().Where(x => !x.IsManufacturerApprovedTemplate).OrderBy(x => x.InspectionFormTemplateName).ToList();

			var details = inspection.ManufacturerApprovedTemplateId.HasValue
				? ManufacturerApprovedTemplateLogic.GetById(inspection.ManufacturerApprovedTemplateId.Value)
				: null;
			var manufacturerTemplate = details?.InspectionFormTemplateId == null ? null : GetById(details.InspectionFormTemplateId.Value);
			if (manufacturerTemplate == null)
			{
				manufacturerTemplate = new InspectionFormTemplate
				{
					InspectionFormTemplateName = CmMessages.ManufacturerApprovedTemplate.DefaultText,
					IsManufacturerApprovedTemplate = true,
					IsFake = true,
				};
			}
			manufacturerTemplate.ManufacturerApprovedTemplateDetails = details;
			if (AppStateLogic.Instance.UseManufacturerApprovedTemplateFeature || inspection.IsManufacturerApprovedTemplateSelected)
				templates.Insert(0, manufacturerTemplate);

			selected = inspection.IsManufacturerApprovedTemplateSelected
				? manufacturerTemplate
				: templates.FirstOrDefault(x => x.Id != 0 && x.Id == GetSelectedForInspection(inspection)?.Id);
			return templates;
		}

		/// <summary>
		/// Makes the template the one of the edited inspection and the user's default.
		/// </summary>
		public static void SetCurrent(InspectionFormTemplate template)
		{
			DbContext.RunDbOperation(() =>
			{
				var inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
				inspection.SelectedInspectionFormTemplateId = template.Id;
				InspectionLogic.Save(inspection);
				UserSettingsLogic.Instance.SelectedInspectionFormTemplateId = template.Id;
				UserSettingsLogic.Save();
			});
			SelectedInspectionFormTemplateChanged?.Invoke(null, EventArgs.Empty);
		}

		/// <summary>
		/// Stores the template from the server (found by its server id) with its systems in order,
		/// replacing the systems it had; each type is found by its server id and created when unknown.
		/// </summary>
		public static InspectionFormTemplate CreateOrChange(int serverTemplateId, string name, string enterpriseName, bool isManufacturerApproved,
			IEnumerable<(string Name, IEnumerable<(int ServerTypeId, string TypeName, string Details)> Types)> systems)
		{
			return DbContext.RunDbOperation(() =>
			{
				var template = GetByServerId(serverTemplateId) ?? new InspectionFormTemplate { ServerTemplateId = serverTemplateId };
				template.InspectionFormTemplateName = name;
				template.EnterpriseName = enterpriseName;
				template.IsManufacturerApprovedTemplate = isManufacturerApproved;
				Save(template);
				DeleteSystems(template.Id);

				int systemIndex = 0;
				foreach (var system in systems)
				{
					var inspectionSystem = new InspectionSystem { Name = system.Name, InspectionFormTemplateId = template.Id, OrderIndex = systemIndex++, ServerSystemId = Guid.NewGuid() };
					DbContext.Insert(inspectionSystem);
					int typeIndex = 0;
					foreach (var type in system.Types)
					{
						var inspectionType = InspectionTypeLogic.GetByServerId(type.ServerTypeId);
						if (inspectionType == null)
						{
							inspectionType = new InspectionType { ServerId = type.ServerTypeId, Name = type.TypeName ?? type.ServerTypeId.ToString() };
							InspectionTypeLogic.Save(inspectionType);
						}
						DbContext.Insert(new InspectionSystemToInspectionTypeLink { InspectionSystemId = inspectionSystem.Id, InspectionTypeId = inspectionType.Id, OrderIndex = typeIndex++, Details = type.Details });
					}
				}
				return template;
			});
		}

		static void DeleteSystems(int templateId)
		{
			DbContext.DB.Execute("DELETE FROM InspectionSystemToInspectionTypeLink WHERE InspectionSystemId IN (SELECT Id FROM InspectionSystem WHERE InspectionFormTemplateId = ?)", templateId);
			DbContext.DB.Execute("DELETE FROM InspectionSystem WHERE InspectionFormTemplateId = ?", templateId);
		}
	}
}
