/*
 * Shows one day of appointments as a collapsible section: a date header that toggles expansion and
 * a virtualized list of the day's items, all driven by an AppointmentsDayViewModel. Setting a
 * model pushes expansion state, header text and list source into the controls. Later changes to
 * Items, DateHeader or IsExpanded refresh only the matching control. Tapping the header only calls
 * the model's toggle, so the panel and header arrow change through the IsExpanded notification and
 * not in the click handler.
 */
using System;
using Android.Content;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using WellaVik.UiController.ViewModels.Appointments;
using System.Collections;
using System.Collections.Generic;
using WellaVik.Android.Common.Controls;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using App3.Interfaces;
using App3.Controls.ContentControls;
using System.ComponentModel;
using WellaVik.AndroidUI.Controls.Virtualized;

namespace WellaVik.AndroidUI.Views.Appointments
{
    public class AppointmentsDayView : ItemTemplateBase<AppointmentsDayViewModel>
    {
        #region UI elements

        private CollapcePanel cpnlBody;
        private HeaderSectionCollapced hsDate;
        private VirtualizedRepeater lvItems;

        #endregion

        #region Constructors and Destructors

        public AppointmentsDayView(Context context)
            : base(context, Resource.Layout.AppointmentsDayView, LayoutLoadOptions.All)
        {
        }

        public AppointmentsDayView(Context context, IAttributeSet attrs)
            : base(context, attrs, Resource.Layout.AppointmentsDayView, LayoutLoadOptions.All)
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Each update tolerates a null model, so passing null leaves an empty header, no list
        /// source and a collapsed body.
        /// </summary>
        public override void SetupDataModel(AppointmentsDayViewModel model)
        {
            base.SetupDataModel(model);
            UpdateExpander();
            UpdateHeader();
            SetItemsSource();
        }
        #endregion

        #region Methods

        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();

            // The update methods use these fields without null checks, so they must be resolved
            // before SetupDataModel or any property change reaches them.
            this.SetLayoutPart(ref cpnlBody, Resource.Id.AppointmentsDayView_cpnlBody);
            this.SetLayoutPart(ref hsDate, Resource.Id.AppointmentsDayView_hsDate);
            this.SetLayoutPart(ref lvItems, Resource.Id.AppointmentsDayView_lvItems);

            hsDate.Click += HsDate_Click;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            // Property names are matched as literal strings and other properties are ignored, so a
            // renamed model property would stop updating its control without any error.
            switch (e.PropertyName)
            {
                case "Items":
                    SetItemsSource();
                    break;
                case "DateHeader":
                    UpdateHeader();
                    break;
                case "IsExpanded":
                    UpdateExpander();
                    break;
            }
        }

        #endregion

        #region stuff

        private void UpdateHeader()
        {
            hsDate.Text = Model?.DateHeader ?? string.Empty;
        }

        private void SetItemsSource()
        {
            // An explicit cast to the non-generic IList the repeater takes: a null model or list
            // gives null, while an Items value that is not an IList throws InvalidCastException.
            lvItems.ItemsSource = (IList)Model?.Items;
        }

        private void HsDate_Click(object sender, EventArgs e)
        {
            Model?.ToggleExpanded();
        }

        private void UpdateExpander()
        {
            // A missing model counts as collapsed, and the header indicator is then set from the
            // same value so it always matches the body.
            var isExpanded = Model?.IsExpanded ?? false;
            if (isExpanded)
            {
                cpnlBody.Expand(true);
            }
            else
            {
                cpnlBody.Collapce(true);
            }
            hsDate.SetExpanded(isExpanded, true);
        }
        #endregion
    }
}
