/*
 * Screen model for an inspection's checklist. It picks the inspection from its constructor
 * argument and keeps a filtered item list and the template's systems. It also opens the types
 * screen for a system or a search, and the template chooser. Item loading in the base class ends
 * in OnItemsChanged, which resets the counters and then rebuilds the filtered list.
 */
using System.Linq;
using System.Runtime.Serialization;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Inspection;
using WellaVik.UiController.ViewModels.Inspection;

namespace OrmTest
{
	/// <summary>
	/// The checklist of an inspection: its items (filtered by priority through the counters), the
	/// systems of its form template and the panel of the selected template.
	/// </summary>
	public class InspectionViewModel : InspectionViewModelBase
	{
		private readonly ConstructorArg _Arg;
		private IList<InspectionItemModel> _FilteredItems;
		private IList<InspectionSystemModel> _Systems;

		public InspectionViewModel(ConstructorArg arg) : base(null, null)
		{
			// A null argument becomes defaults: the edited inspection, outside single-item mode.
			_Arg = arg ?? new ConstructorArg();
			// Both sections are created once with this model and are never replaced.
			CountersSection = new InspectionCountersSectionModel(this);
			BottomPanel = new InspectionViewBottomPanelModel(this);
		}

		public bool SingleItemMode => _Arg.SingleItemMode;

		public InspectionCountersSectionModel CountersSection { get; }

		public InspectionViewBottomPanelModel BottomPanel { get; }

		public IList<InspectionItemModel> FilteredItems
		{
			get { return _FilteredItems; }
			// The list is replaced as a whole rather than changed in place, so a single change
			// notice covers it.
			private set
			{
				_FilteredItems = value;
				OnPropertyChanged(nameof(FilteredItems));
			}
		}

		public IList<InspectionSystemModel> Systems
		{
			get { return _Systems; }
			private set
			{
				_Systems = value;
				OnPropertyChanged(nameof(Systems));
			}
		}

		public override void OnShow()
		{
			base.OnShow();
			// The base is shown first and hidden last, so the panel's show and hide fall inside
			// the base's.
			BottomPanel.OnShow();
		}

		public override void OnHide()
		{
			BottomPanel.OnHide();
			base.OnHide();
		}

		public void RefreshFilteredItems()
		{
			// Null while Items is null; otherwise a new list of the items that the counters'
			// Filter keeps.
			FilteredItems = Items?.Where(CountersSection.Filter).ToList();
		}

		public void ShowSystem(InspectionSystemModel system)
		{
			ShowTypes(new InspectionTypesViewModel.ConstructorArg { InspectionId = InspectionId, SystemType = system.Type, SystemId = system.InspectionSystemId });
		}

		public void ShowSearch()
		{
			// The search lists all types and passes no system id.
			ShowTypes(new InspectionTypesViewModel.ConstructorArg { InspectionId = InspectionId, SystemType = ShortInspectionSystemInfoType.All, SearchScreen = true });
		}

		public void ChooseInspectionFormTemplate()
		{
			IocHelper.Get<IApp>().ShowView<ChooseInspectionFormTemplateViewModel>(View, null);
		}

		protected override Inspection GetInspection()
		{
			// An id of 0 gets, or creates, the inspection currently being edited.
			return _Arg.InspectionId == 0 ? InspectionEditLogic.GetOrCreateCurrentlyEdited() : InspectionLogic.GetById(_Arg.InspectionId);
		}

		protected override void LoadDataImplement()
		{
			base.LoadDataImplement();
			Systems = InspectionSystemLogic.GetForInspection(InspectionId).Select(x => new InspectionSystemModel(x)).ToList();
		}

		protected override void OnItemsChanged()
		{
			base.OnItemsChanged();
			// The counters are set up before the filtered list is rebuilt with their Filter.
			CountersSection.Setup();
			RefreshFilteredItems();
		}

		private void ShowTypes(InspectionTypesViewModel.ConstructorArg arg)
		{
			IocHelper.Get<IApp>().ShowView<InspectionTypesViewModel>(View, arg);
		}

		/// <summary>
		/// Both properties take part in data-contract serialization.
		/// </summary>
		[DataContract]
		public class ConstructorArg
		{
			/// <summary>
			/// 0 for the edited inspection.
			/// </summary>
			[DataMember]
			public int InspectionId { get; set; }

			[DataMember]
			public bool SingleItemMode { get; set; }
		}
	}
}
