/*
 * A bindable list entry that carries a caption, an untyped payload and display flags. Its
 * selection state raises a notification only when the value actually changes.
 */
using WellaVik.Common.Interfaces;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Base
{
    public class SelectableItemModel : ModelBase, ISelectable
    {
        private bool _IsSelected;

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (_IsSelected == value)
                    return;

                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string Caption { get; set; }

        public bool IsNoneValue { get; set; }

        public object Data { get; set; }
        /// <summary>
        /// Defaults to true; these auto-properties raise no change notifications.
        /// </summary>
        public bool IsIconVisible { get; set; } = true;
    }
}
