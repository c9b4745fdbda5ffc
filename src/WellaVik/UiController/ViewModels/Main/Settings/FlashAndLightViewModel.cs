/*
 * Lets the user choose the flash mode for either photo capture or video recording, depending on
 * the ConstructorArg passed in. On each OnShow, SetupItems asks the IFlashModeProvider from the
 * IoC container for the modes that match that choice, wraps them as selectable items and selects
 * the one equal to the saved setting. Assigning SelectedFlashMode moves the IsSelected flag and
 * writes PhotoFlashMode or VideoFlashMode in Settings at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using WellaVik.Business.DataAccess.Entities.Enums;
using WellaVik.Common.Constants;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.UiController.ViewModels.Main.Settings
{
    public class FlashAndLightViewModel : SettingsViewModelBase
    {
        #region Constructor arg

        /// <summary>
        /// Marked for DataContract serialization; only IsPhotoRelated is a data member.
        /// </summary>
        [DataContract]
        public class ConstructorArg
        {
            /// <summary>
            /// Specify if the screen should configure the flash mode for the photo capture.
            /// If FALSE - the flash mode for the video recording is configured.
            /// </summary>
            [DataMember]
            public bool IsPhotoRelated { get; set; }
        }

        #endregion Constructor arg

        #region FlashModeInfo

        public class FlashModeInfo
        {
            public FlashModeInfo(string name, FlashMode flashMode)
            {
                Name = name;
                FlashMode = flashMode;
            }

            public string Name { get; set; }
            public FlashMode FlashMode { get; set; }
        }

        #endregion FlashModeInfo

        private ConstructorArg _Arg;
        private ValuableSelectableItemModel<FlashMode> _SelectedFlashMode;

        /// <summary>
        /// Title, SelectedFlashMode and SetupItems all read _Arg without a null check, so arg must
        /// not be null.
        /// </summary>
        public FlashAndLightViewModel(ConstructorArg arg)
        {
            _Arg = arg;
        }

        public string Title
        {
            get
            {
                return _Arg.IsPhotoRelated
                    ? CmMessages.Settings.FlashAndLightScreen.PhotoTitle
                    : CmMessages.Settings.FlashAndLightScreen.VideoTitle;
            }
        }

        /// <summary>
        /// Items shown the user can select
        /// </summary>
        public IList<ValuableSelectableItemModel<FlashMode>> Items { get; private set; }
        /// <summary>
        /// Current selected item
        /// </summary>
        public ValuableSelectableItemModel<FlashMode> SelectedFlashMode
        {
            get { return _SelectedFlashMode; }
            set
            {
                if (_SelectedFlashMode == value) return;

                if (_SelectedFlashMode != null)
                    _SelectedFlashMode.IsSelected = false;

                _SelectedFlashMode = value;

                if (_SelectedFlashMode != null)
                {
                    _SelectedFlashMode.IsSelected = true;

                    // The same view model serves both screens, so the write goes to whichever
                    // setting the argument selected.
                    if (_Arg.IsPhotoRelated)
                        Settings.PhotoFlashMode = _SelectedFlashMode.Value;
                    else
                        Settings.VideoFlashMode = _SelectedFlashMode.Value;
                }

                OnPropertyChanged(nameof(SelectedFlashMode));
            }
        }

        #region ViewModelBase impl.

        public override void OnShow()
        {
            base.OnShow();

            SetupItems();
        }

        #endregion ViewModelBase impl.

        /// <summary>
        /// Creates a list of flash modes the user can select and a current selection.
        /// </summary>
        private void SetupItems()
        {
            var flashModeProvider = IocHelper.Get<IFlashModeProvider>(null);

            var flashModes = flashModeProvider.GetFlashModes(_Arg.IsPhotoRelated);

            // Items is replaced with a new list on every show, and its setter raises no change
            // notification.
            this.Items = flashModes
                .Select(x => new ValuableSelectableItemModel<FlashMode>(x.Name, x.FlashMode))
                .ToList();

            var savedValue = _Arg.IsPhotoRelated
                ? this.Settings.PhotoFlashMode
                : this.Settings.VideoFlashMode;

            // Going through the setter writes the saved value back to Settings unchanged and
            // raises notification. If no item matches, FirstOrDefault yields null: a first show
            // leaves nothing selected, and on a later show the previous item is only deselected,
            // since Items has already been replaced.
            this.SelectedFlashMode = this.Items.FirstOrDefault(x => x.Value == savedValue);
        }
    }
}
