using System.Linq;
using System.Runtime.Serialization;
using OrmTest;
using WellaVik.Business.Inspections.QueryStack.Estimates;
using WellaVik.UiController.ViewModels.Inspection.Types;

namespace WellaVik.UiController.ViewModels.Inspection
{
    /// <summary>
    /// The item types of one row of the inspection's system list (a template system, Recently Used,
    /// Other, the audio notes or the media list), or of a search over all types; choosing a priority
    /// on a type adds the inspection's item of that type.
    /// </summary>
    public class InspectionTypesViewModel : InspectionTypeSearchViewModelBase
    {
        private readonly ConstructorArg _Arg;

        public InspectionTypesViewModel(IEstimatesService estimatesService, ConstructorArg arg)
            : base(estimatesService)
        {
            _Arg = arg;
            IsDirty = arg.SetDirty;
        }

        /// <summary>
        /// The inspection of the argument, or the edited one when it names none.
        /// </summary>
        public override int InspectionId => _EditedInspection.Id;

        public ShortInspectionSystemInfoType SystemType => _Arg.SearchScreen ? ShortInspectionSystemInfoType.All : _Arg.SystemType;

        protected override InspectionItemPriority GetDefaultPriority() => UserSettingsLogic.Instance.DefaultPriorityForFullInspection;

        protected override void SearchImplement(string filter) => LoadDataImplement(filter, true);

        protected override void LoadDataImplement(string filter, bool isAsync)
        {
            _EditedInspection = _Arg.InspectionId == 0 ? InspectionEditLogic.GetOrCreateCurrentlyEdited() : InspectionLogic.GetById(_Arg.InspectionId);
            var types = InspectionTypeLogic.GetForSystem(_EditedInspection.Id, SystemType, _Arg.SystemId, filter)
                .Select((x, index) => CreateInspectionTypeModel(x, index)).ToList();
            if (isAsync)
                RunOnUiThread(() => Types = types, nameof(LoadDataImplement));
            else
                Types = types;
        }

        [DataContract]
        public class ConstructorArg
        {
            /// <summary>
            /// 0 for the edited inspection.
            /// </summary>
            [DataMember]
            public int InspectionId { get; set; }

            [DataMember]
            public ShortInspectionSystemInfoType SystemType { get; set; }

            [DataMember]
            public int SystemId { get; set; }

            /// <summary>
            /// Searches all types instead of the system's.
            /// </summary>
            [DataMember]
            public bool SearchScreen { get; set; }

            /// <summary>
            /// The argument of the screen this one was opened from.
            /// </summary>
            [DataMember]
            public ConstructorArg BackStack { get; set; }

            /// <summary>
            /// Opens the screen as changed (something was added before it was shown).
            /// </summary>
            [DataMember]
            public bool SetDirty { get; set; }
        }
    }
}
