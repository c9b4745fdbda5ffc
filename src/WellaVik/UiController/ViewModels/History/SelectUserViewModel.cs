/*
 * Lists team members for selection and keeps the chosen member's id in user settings. Load fetches
 * members sorted by full name and puts the 'all' entry first. It moves the current user to second
 * place, builds an item model at the matching position in Items, then restores the saved
 * selection. SetSelectedItem handles a new choice: it marks the item, calls a hook, stores and
 * saves the id, then raises UserSelectedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WellaVik.Business.Logic;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.Common.Helpers;
using OrmTest;

namespace WellaVik.UiController.ViewModels.History
{
    public class SelectUserViewModel : ItemsViewModelBase<TeamMember, SelectableItemModel>
    {
        #region Constructor

        public SelectUserViewModel()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised only from SetSelectedItem, after the new id has been saved.
        /// </summary>
        public event EventHandler UserSelectedEvent;

        #endregion

        #region Non-Public

        #region Members

        protected IList<TeamMember> _teamMemberList;
        private SelectableItemModel _selectedItem;

        #endregion

        #region Properties

        #endregion

        #region Methods

        #endregion

        #endregion

        #region Public

        #region Properties
        public SelectableItemModel SelectedItem
        {
            get { return _selectedItem; }
            protected set
            {
                // Assigning the same reference changes nothing and raises no notification.
                // Otherwise the old item is unmarked before the new one is marked.
                if (_selectedItem == value)
                {
                    return;
                }
                if (_selectedItem != null)
                    _selectedItem.IsSelected = false;
                _selectedItem = value;
                if (_selectedItem != null)
                    _selectedItem.IsSelected = true;
                OnPropertyChanged("SelectedItem");
            }
        }

        public int SelectedUserId { get; protected set; }

        #endregion

        #region Methods

        public void SetSelectedItem(int index)
        {
            // An out-of-range index gives null and is ignored. Items.ElementAt below assumes Items
            // has an entry at the same index.
            var teamMember = _teamMemberList.ElementAtOrDefault(index);
            if (teamMember == null) return;

            // Choosing the member who is already selected does nothing, so there is no save and no
            // event.
            if (SelectedUserId == teamMember.Id) return;

            SelectedItem = Items.ElementAt(index);
            // The hook runs before SelectedUserId is updated, so an override still sees the
            // previous id.
            OnItemSelected(teamMember);
            SelectedUserId = teamMember.Id;
            SaveSelectedUserId(SelectedUserId);
            if (UserSelectedEvent != null)
                UserSelectedEvent(this, EventArgs.Empty);
        }

        protected virtual void OnItemSelected(TeamMember teamMember)
        {

        }

        protected override IList<TeamMember> GetItems()
        {
            return TeamMemberLogic.GetSortedByFullName();
        }

        #endregion

        public void Refresh()
        {
            LoadDataImplement();
        }

        protected override void LoadDataImplement()
        {
            // Any exception from Load is logged and swallowed, and IsLoading is cleared in finally
            // either way.
            IsLoading = true;
            try
            {
                Load();
            }
            catch (Exception e)
            {
                LogHelper.ErrorException(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        #region Helpers

        protected virtual int GetSavedUserId()
        {
            return UserSettingsLogic.Instance.SelectedHistoryUserId;
        }

        protected virtual void SaveSelectedUserId(int userId)
        {
            UserSettingsLogic.Instance.SelectedHistoryUserId = userId;
            UserSettingsLogic.Save();
        }

        protected virtual void Load()
        {
            SelectedUserId = GetSavedUserId();

            var teamMembers = GetItems();
            // Insert needs GetItems to return a modifiable list. Example: [A, B, Me] becomes [All,
            // A, B, Me], and after the move below it becomes [All, Me, A, B].
            teamMembers.Insert(0, TeamMemberLogic.GetAllValue());

            // bring the current user to the front of the list (after the all option)
            var teamMember = teamMembers.FirstOrDefault(x => x.ServerId == UserLogic.CurrentUser.ServerUserId);
            if (teamMember != null)
            {
                teamMembers.Remove(teamMember);
                teamMembers.Insert(1, teamMember);
            }

            _teamMemberList = teamMembers;

            Items = CreateItemsCollection(_teamMemberList);

            // A saved id of zero selects the first entry directly, with no save and no event.
            if (SelectedUserId != 0)
            {
                var savedTeamMember = _teamMemberList.FirstOrDefault(x => x.Id == SelectedUserId);
                if (savedTeamMember == null)
                {
                    // The saved id is not in the list, so the first entry's id differs from it.
                    // Going through SetSelectedItem therefore saves that id and raises
                    // UserSelectedEvent.
                    SetSelectedItem(0);
                    return;
                }
                // When the member is found, only the selection is restored, without saving or
                // raising the event.
                SelectedItem = Items.ElementAtOrDefault(_teamMemberList.IndexOf(savedTeamMember));
                return;
            }
            SelectedItem = Items.ElementAtOrDefault(0);
        }

        protected override SelectableItemModel CreateItemModel(TeamMember dataContract)
        {
            // Caption shows the full name, and Data keeps the member itself.
            return new SelectableItemModel
            {
                Caption = dataContract.FullName,
                Data = dataContract,
            };
        }

        #endregion

        #endregion
    }
}
