/*
 * Renames an inspection item that holds an audio note, either by picking an inspection type from a
 * search list or by typing free text into Filter. Loading reads the media file, the inspection
 * item and its inspection by the ids in ConstructorArg. It seeds Filter with the item's current
 * type name when Filter is empty, then searches types for the item and builds one
 * AudioRenameTypeModel per result. Selecting a row moves the carried counts, audio duration and
 * item link from the previous selection onto the new row, and renames the item to that type at
 * once. Apply renames again with the typed text and closes the view; Delete asks for confirmation
 * first.
 */
using WellaVik.Business.Inspections.QueryStack.Estimates;
using WellaVik.Business.Logic;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.UiController.ViewModels.Inspection.Types;
using OrmTest;
using System.Linq;
using System.Runtime.Serialization;

namespace WellaVik.UiController.ViewModels.Inspection
{
    public class AudioRenameViewModel : InspectionTypeSearchViewModelBase
    {
        /// <summary>
        /// Holds the ids that loading reads and the flag that Delete passes to View.Close.
        /// </summary>
        protected ConstructorArg _Arg;
        private MediaFile _AudioMediaFile;
        private InspectionItem _InspectionItem;
        /// <summary>
        /// Set once a filter change has been raised; OnShow then reloads with the current Filter
        /// instead of null.
        /// </summary>
        private bool _FilterChanged;
        /// <summary>
        /// SetupUiData writes this field directly when it must bypass the transfer that the
        /// property setter performs.
        /// </summary>
        private AudioRenameTypeModel _SelectedAudioRenameTypeModel;
        private bool _ApplyStarted;

        public AudioRenameViewModel(IEstimatesService estimatesService,
          ConstructorArg arg)
          : base(estimatesService)
        {
            _Arg = arg;
        }

        /// <summary>
        /// Reads _InspectionItem, so it is only valid once LoadDataImplement has fetched the item;
        /// LoadDataImplement fetches the item before it reads this property.
        /// </summary>
        public override int InspectionId => _InspectionItem.InspectionId;

        public override string Filter
        {
            get => _Filter;
            // Edits from the binding schedule a search, unlike the internal SetName calls that
            // pass false.
            set => SetName(value, true);
        }

        public AudioRenameTypeModel SelectedAudioRenameTypeModel
        {
            get => _SelectedAudioRenameTypeModel;
            private set
            {
                // Assigning a row moves its per-item values off the old row onto the new one. For
                // example, an old row with CommentsCount 3 and PhotosCount 2 is reset to 0 and 0,
                // and the new row receives 3 and 2, together with the InspectionItem link.
                if (_SelectedAudioRenameTypeModel == value)
                    return;
                // With no previous selection, these defaults overwrite whatever the new row's
                // contract held, giving zero counts and a null duration. Assigning null clears the
                // old row and drops its values.
                int commentsCount = 0;
                int photosCount = 0;
                int videosCount = 0;
                int partsQuantity = 0;
                float? audioDurationSeconds = null;
                if (_SelectedAudioRenameTypeModel != null)
                {
                    commentsCount = _SelectedAudioRenameTypeModel.DataContract.CommentsCount;
                    photosCount = _SelectedAudioRenameTypeModel.DataContract.PhotosCount;
                    videosCount = _SelectedAudioRenameTypeModel.DataContract.VideosCount;
                    partsQuantity = _SelectedAudioRenameTypeModel.DataContract.PartsQuantity;
                    audioDurationSeconds = _SelectedAudioRenameTypeModel.DataContract.AudioDurationSeconds;
                    _SelectedAudioRenameTypeModel.DataContract.CommentsCount = 0;
                    _SelectedAudioRenameTypeModel.DataContract.PhotosCount = 0;
                    _SelectedAudioRenameTypeModel.DataContract.VideosCount = 0;
                    _SelectedAudioRenameTypeModel.DataContract.PartsQuantity = 0;
                    _SelectedAudioRenameTypeModel.DataContract.AudioDurationSeconds = null;
                    _SelectedAudioRenameTypeModel.InspectionItem = null;
                }
                _SelectedAudioRenameTypeModel = value;
                if (_SelectedAudioRenameTypeModel != null)
                {
                    _SelectedAudioRenameTypeModel.DataContract.CommentsCount = commentsCount;
                    _SelectedAudioRenameTypeModel.DataContract.PhotosCount = photosCount;
                    _SelectedAudioRenameTypeModel.DataContract.VideosCount = videosCount;
                    _SelectedAudioRenameTypeModel.DataContract.PartsQuantity = partsQuantity;
                    _SelectedAudioRenameTypeModel.DataContract.AudioDurationSeconds = audioDurationSeconds;
                    _SelectedAudioRenameTypeModel.InspectionItem = _InspectionItem;
                }
                OnPropertyChanged(nameof(SelectedAudioRenameTypeModel));
            }
        }

        public override bool IsDirty
        {
            get => base.IsDirty;
            set
            {
                base.IsDirty = value;
                // IsReady is computed from IsDirty, so it must be re-announced whenever the flag
                // is set.
                OnPropertyChanged("IsReady");
            }
        }

        public bool IsReady => !string.IsNullOrEmpty(Filter) && IsDirty;

        protected override InspectionItemPriority GetDefaultPriority() => InspectionItemPriority.Red;

        protected override void CreateInspectionItemForTypeModel(
          InspectionTypeModel typeModel,
          InspectionItemPriority priority)
        {
            // Select links and renames the item to this type before its InspectionTypeId is set
            // explicitly below.
            Select((AudioRenameTypeModel)typeModel);
            _InspectionItem.InspectionTypeId = typeModel.DataContract.Id;
            // The priority is written only when it differs from the item's current one. The row
            // and its contract's item are updated together.
            if (_InspectionItem.Priority != priority)
            {
                typeModel.Priority = priority;
                InspectionItemLogic.SetPriority(typeModel.DataContract.InspectionItem, priority);
            }
            // Marking dirty may make IsReady true; the save then persists the new type id.
            IsDirty = true;
            InspectionItemLogic.Save(_InspectionItem);
        }

        public override void OnShow()
        {
            try
            {
                // Notifications are suppressed while the fields are reassigned, and the finally
                // block turns them back on even if loading throws.
                SupressPropertyChangedNotifications = true;
                // Before any filter change the search runs with a null filter; after one, the text
                // the user typed is kept.
                LoadDataImplement(_FilterChanged ? Filter : null, false);
            }
            finally
            {
                SupressPropertyChangedNotifications = false;
            }
        }

        protected override void OnFilterChanged()
        {
            _FilterChanged = true;
            base.OnFilterChanged();
        }

        public override bool GetIsPartsInfoScreenApplicable(InspectionTypeModel typeModel)
        {
            // A selected row, if there is one, takes precedence over the passed model in this
            // check and the next two.
            return SelectedAudioRenameTypeModel != null ? SelectedAudioRenameTypeModel.IsPartsInfoScreenApplicable : typeModel.IsPartsInfoScreenApplicable;
        }

        public override bool GetIsEstimateScreenApplicable(InspectionTypeModel typeModel)
        {
            return SelectedAudioRenameTypeModel != null ? SelectedAudioRenameTypeModel.IsEstimateScreenApplicable : typeModel.IsEstimateScreenApplicable;
        }

        public override bool GetIsJobSelectionScreenApplicable(InspectionTypeModel typeModel)
        {
            // Without a VIN on the inspection, the job selection screen never applies, whatever
            // row is selected.
            if (!InspectionHasVin)
                return false;
            return SelectedAudioRenameTypeModel != null ? SelectedAudioRenameTypeModel.IsJobSelectionScreenApplicable : typeModel.IsJobSelectionScreenApplicable;
        }

        public void Apply()
        {
            // Apply runs at most once per instance; a call while the screen is not ready does not
            // count.
            if (_ApplyStarted)
                return;
            if (!IsReady)
                return;
            _ApplyStarted = true;
            // The selected type counts only while its name still equals Filter. For example,
            // selecting "Brake pads" and then typing "Brake pads worn" gives a null typeId, so the
            // rename uses the text alone.
            InspectionTypeDetailed inspectionTypeDetailed = SelectedAudioRenameTypeModel?.DataContract;
            if (inspectionTypeDetailed != null && inspectionTypeDetailed.Name != Filter)
                inspectionTypeDetailed = null;
            int? typeId;
            if (inspectionTypeDetailed == null)
            {
                typeId = null;
            }
            else
            {
                typeId = inspectionTypeDetailed.Id;
            }
            AudioNotesLogic.Rename(_InspectionItem, typeId, Filter);
            // Apply always closes with false, while Delete closes with the value from
            // ConstructorArg.
            View.Close(false);
        }

        public void Delete()
        {
            IocHelper.Get<IDialogInterop>().ShowDialog(View,
              CmMessages.AudioNotes.DeleteAudioNoteHeader,
              CmMessages.AudioNotes.DeleteAudioConfirmationMesaage,
              x =>
              {
                  // The callback runs when the dialog returns; any answer other than Yes leaves
                  // the item untouched.
                  if (x.Result != DialogResult.Yes)
                      return;
                  InspectionItemLogic.Delete(_InspectionItem);
                  View.Close(_Arg.OpenedFromItemDetailsScreen);
              }, CmMessages.AudioNotes.DeleteAudioConfirmationYes, CmMessages.AudioNotes.DeleteAudioConfirmationNo);
        }

        public void Select(AudioRenameTypeModel audioRenameTypeModel)
        {
            // Setting the property (not the field) performs the value transfer. SetName with false
            // updates Filter and marks the screen dirty without starting a new search.
            SelectedAudioRenameTypeModel = audioRenameTypeModel;
            SetName(audioRenameTypeModel.DataContract.Name, false);
            // The item is renamed to the chosen type immediately, before Apply, with no free text.
            AudioNotesLogic.Rename(_InspectionItem, audioRenameTypeModel.DataContract.Id, null);
            // Every row that is not selected drops its edit state.
            Types.Where(t => !t.IsSelected).ForEach(t => t.EditState = WellaVik.UiController.ViewModels.Inspection.Types.InspectionTypeRowEditState.None);
        }

        /// <summary>
        /// Searches load asynchronously and hand the results to the UI thread.
        /// </summary>
        protected override void SearchImplement(string filter) => LoadTypes(filter, true);

        protected override void LoadDataImplement(string filter, bool isAsync)
        {
            _AudioMediaFile = MediaFileLogic.GetById(_Arg.AudioMediaFileId);
            _InspectionItem = InspectionItemLogic.GetById(_Arg.InspectionItemId);
            _EditedInspection = InspectionLogic.GetById(InspectionId);
            // The name is seeded only when Filter is empty, so text already typed survives a
            // reload. Seeding goes through SetName, which also sets IsDirty.
            if (string.IsNullOrEmpty(_Filter))
            {
                InspectionType byId = InspectionTypeLogic.GetById(_InspectionItem.InspectionTypeId);
                SetName(byId.Name, false);
            }
            LoadTypes(filter, isAsync);
        }

        private void LoadTypes(string filter, bool isAsync)
        {
            // The search itself runs on the calling thread; only building the rows is marshalled
            // when isAsync is true.
            System.Collections.Generic.IList<OrmTest.InspectionTypeDetailed> types = AudioNotesLogic.SearchForAudioNotes(filter, _InspectionItem.InspectionId, _InspectionItem.Id);
            if (isAsync)
                RunOnUiThread(() => SetupUiData(types), "LoadTypes");
            else
                SetupUiData(types);
        }

        private void SetupUiData(System.Collections.Generic.IList<OrmTest.InspectionTypeDetailed> types)
        {
            // The edited id is captured before rebuilding, because the new list holds fresh model
            // instances.
            int? currentlyEditedId = CurrentlyEdited != null ? CurrentlyEdited.DataContract.Id : null;
            System.Collections.Generic.List<InspectionTypeModel> list = types.Select((x, index) => CreateInspectionTypeModel(x, index)).ToList();
            AudioRenameTypeModel selectedAudioRenameTypeModel = _SelectedAudioRenameTypeModel;
            // The new list's IsSelected row becomes the selection by direct field write, without
            // any transfer.
            _SelectedAudioRenameTypeModel = list.FirstOrDefault(x => x.IsSelected) as AudioRenameTypeModel;
            if (selectedAudioRenameTypeModel != null)
            {
                // If the previous selection's id reappears, the setter moves the values from the
                // row picked above onto the matching row (nothing happens if they are the same
                // instance). Otherwise the old instance stays selected even though it is not in
                // the list.
                AudioRenameTypeModel renameTypeModel = list.FirstOrDefault(x => x.DataContract.Id == selectedAudioRenameTypeModel.DataContract.Id) as AudioRenameTypeModel;
                if (renameTypeModel == null)
                    _SelectedAudioRenameTypeModel = selectedAudioRenameTypeModel;
                else
                    SelectedAudioRenameTypeModel = renameTypeModel;
            }
            // Restores the edit state on the rebuilt row with the same id. CurrentlyEdited becomes
            // null when no row matches.
            InspectionTypeModel inspectionTypeModel = currentlyEditedId.HasValue ? list.FirstOrDefault(x => x.DataContract.Id == currentlyEditedId.Value) : null;
            if (inspectionTypeModel != null)
                inspectionTypeModel.EditState = CurrentlyEdited != null ? CurrentlyEdited.EditState : InspectionTypeRowEditState.None;
            CurrentlyEdited = inspectionTypeModel;
            // Types is assigned last, so the bound list receives rows that are fully prepared.
            Types = list;
        }

        protected override InspectionTypeModel CreateInspectionTypeModel(
          InspectionTypeDetailed dataContract,
          int index)
        {
            AudioRenameTypeModel inspectionTypeModel = new AudioRenameTypeModel(dataContract, index, this);
            inspectionTypeModel.PropertyChanged += InspectionTypeModel_PropertyChanged;
            inspectionTypeModel.DefaultPriority = DefaultPriority;
            return inspectionTypeModel;
        }

        private void SetName(string value, bool scheduleSearch)
        {
            // An unchanged value neither notifies nor dirties; for example, Select with the name
            // already in Filter leaves IsDirty as it was.
            if (_Filter == value)
                return;
            _Filter = value;
            OnPropertyChanged("Filter");
            OnPropertyChanged("IsReady");
            if (scheduleSearch)
                OnFilterChanged();
            IsDirty = true;
        }

        /// <summary>
        /// Serializable as a data contract so the ids and flag can travel with the screen.
        /// </summary>
        [DataContract]
        public class ConstructorArg
        {
            [DataMember]
            public int AudioMediaFileId { get; set; }

            [DataMember]
            public int InspectionItemId { get; set; }

            [DataMember]
            public bool OpenedFromItemDetailsScreen { get; set; }
        }
    }
}
