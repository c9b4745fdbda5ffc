/*
 * Lets the user pick a default vehicle make from a filterable list and stores it in
 * Settings.DefaultMake. OnShow rebuilds the list through SetupItems each time, and FilteredItems
 * narrows it by Filter. Assigning SelectedMake moves the IsSelected flag and writes the setting
 * straight away. Apply also asks VehicleInfoLogic to refresh the make of the inspection being
 * edited.
 */
using System.Collections.Generic;
using System.Linq;
using WellaVik.Business.Logic;
using WellaVik.Common.Constants;
using WellaVik.UiController.ViewModels.Base;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.Settings
{
    public class DefaulMakeViewModel : SettingsViewModelBase
    {
        private SelectableItemModel _SelectedMake;
        private IList<SelectableItemModel> _Items;
        private IList<SelectableItemModel> _FilteredItems;

        private string _Filter;
        public string Filter
        {
            get { return _Filter; }
            set
            {
                if (_Filter == value) return;

                _Filter = value;
                OnPropertyChanged(nameof(Filter));
                // FilteredItems is computed on each read, so a filter change must announce it too.
                OnPropertyChanged(nameof(FilteredItems));
            }
        }

        public IList<SelectableItemModel> FilteredItems
        {
            get
            {
                if (string.IsNullOrEmpty(this.Filter))
                    return _Items;

                // Case-insensitive substring match: "au" keeps "Audi".
                return this._Items.Where(x => x.Caption.IndexOf(this.Filter, System.StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }
        }

        public SelectableItemModel SelectedMake
        {
            get { return _SelectedMake; }
            set
            {
                if (_SelectedMake == value) return;

                if (_SelectedMake != null)
                    _SelectedMake.IsSelected = false;

                _SelectedMake = value;

                if (_SelectedMake != null)
                {
                    _SelectedMake.IsSelected = true;

                    // The none entry is stored as an empty string, which SetupItems reads back as
                    // no default; assigning null only clears the old selection.
                    Settings.DefaultMake = _SelectedMake.IsNoneValue
                        ? string.Empty
                        : _SelectedMake.Caption;
                }

                OnPropertyChanged(nameof(SelectedMake));
            }
        }

        public override void OnShow()
        {
            base.OnShow();

            SetupItems();
        }

        #region SettingsViewModelBase impl.

        protected override void Apply()
        {
            base.Apply();

            VehicleInfoLogic.RefreshMakeForCurrentlyEditedInspection();
        }

        #endregion SettingsViewModelBase impl.

        private void SetupItems()
        {
            var result = new List<SelectableItemModel>()
            {
                new SelectableItemModel()
                {
                    Caption = CmMessages.UploadNotifications.TeamMemberNoneValue,
                    IsNoneValue = true
                },
            };

            var makes = VehicleMakeLogic
                .GetAll()
                .Select(m => new SelectableItemModel()
                {
                    Caption = m.VehicleMakeName
                })
                .ToList();

            if (string.IsNullOrEmpty(this.Settings.DefaultMake))
            {
                // The field is set directly instead of through SelectedMake, so building the list
                // neither writes the setting nor raises change notification.
                _SelectedMake = result.First();
                _SelectedMake.IsSelected = true;
            }
            else
            {
                // Exact, case-sensitive caption match; a saved make missing from the current make
                // list is kept as its own entry so the selection survives.
                var model = makes.FirstOrDefault(x => x.Caption == this.Settings.DefaultMake);

                if (model == null)
                {
                    model = new SelectableItemModel()
                    {
                        Caption = this.Settings.DefaultMake,
                    };
                    result.Add(model);
                }

                _SelectedMake = model;
                _SelectedMake.IsSelected = true;
            }

            // Final order: the none entry, then any saved make not found in the list, then all
            // makes in the order GetAll returned them.
            result.AddRange(makes);

            _Items = result;
        }
    }
}
