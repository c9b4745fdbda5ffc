/*
 * Linear panel whose children act as tabs. Releasing a touch on an enabled child stores its index
 * as SelectedIndex. That marks the child Selected, clears Selected on the previous tab and raises
 * SelectedIndexChanged. Setting SelectedIndex in code follows the same path, and an index with no
 * child at it, such as -1, leaves no tab button selected.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;

namespace App3.Controls.Other
{
    public class CmTabPanel : LinearLayout
    {
        View _SelectedTabButton;
        /// <summary>
        /// -1 means that no tab is selected.
        /// </summary>
        int _SelectedIndex = -1;

        public CmTabPanel(Context context) : base(context)
        {
        }

        public CmTabPanel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                if (_SelectedIndex == value)
                {
                    return;
                }

                _SelectedIndex = value;
                // GetChildAt gives null for an index outside the children, which clears the
                // selected button.
                SelectedTabButton = this.GetChildAt(_SelectedIndex);
                // Raised after the button states are updated, and only when the index actually
                // changes.
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler SelectedIndexChanged;

        public View SelectedTabButton
        {
            get { return _SelectedTabButton; }
            // The setter is private, so the selected button is changed only through SelectedIndex.
            private set
            {
                if (_SelectedTabButton == value)
                {
                    return;
                }

                View oldSelectedTabButton = _SelectedTabButton;
                OnSelectedTabButtonChanging(oldSelectedTabButton, value);
                _SelectedTabButton = value;
                OnSelectedTabButtonChanged(oldSelectedTabButton, value);
            }
        }

        protected virtual void OnSelectedTabButtonChanging(View oldSelectedTabButton, View newSelectedTabButton)
        {
            if (oldSelectedTabButton != null)
            {
                oldSelectedTabButton.Selected = false;
            }
        }

        protected virtual void OnSelectedTabButtonChanged(View oldSelectedTabButton, View newSelectedTabButton)
        {
            if (newSelectedTabButton != null)
            {
                newSelectedTabButton.Selected = true;
            }
        }

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            // Each child added through this overload gets the touch handler, so tabs need no
            // separate wiring.
            child.Touch += Tab_Touch;
            base.AddView(child, index, @params);
        }

        private void Tab_Touch(object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Up)
            {
                View button = sender as View;
                // A release on a disabled tab changes nothing.
                if (!button.Enabled)
                {
                    return;
                }

                int index = this.IndexOfChild(button);
                this.SelectedIndex = index;
            }

            // Handled stays false so the tab view still runs its own touch handling, such as its
            // pressed state and clicks.
            e.Handled = false;
        }
    }
}
