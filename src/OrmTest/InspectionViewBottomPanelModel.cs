/*
 * Backs the bottom panel of an inspection view. It decides which legend or template description to
 * show from the parent's single-item mode, RO number and items, and tracks the inspection form
 * template selected for the parent's inspection. OnShow reads the current template and subscribes
 * to the static events on InspectionFormTemplateLogic. OnHide must be called to remove those
 * handlers, because a static event keeps its subscribers reachable. When no template is selected
 * and none is loading, a delayed one-time notice about incomplete repair shop setup is shown.
 */
using System;
using System.ComponentModel;
using WellaVik.Business.Synchronization.CommandStack;
using WellaVik.Common.Constants;
using WellaVik.Common.Ioc;
using WellaVik.Common.Helpers;
using WellaVik.UiController.Models.Base;
 using WellaVik.Business;
 using WellaVik.Business.ApplicationState;
 using WellaVik.Business.Inspections.CommandStack;
 using WellaVik.Business.Inspections.QueryStack;
 using WellaVik.Common;
 using WellaVik.DataContract;

namespace OrmTest;

public class InspectionViewBottomPanelModel : ModelBase
{
    private InspectionFormTemplate _SelectedInspectionFormTemplate;

    private InspectionViewModel _Parent;
    /// <summary>
    /// Static, so it is shared by every instance: once set, no later instance shows the notice
    /// unless the delayed check clears it again.
    /// </summary>
    private static bool _RepairShopNotSetupNotificationShown;


    public InspectionViewBottomPanelModel(InspectionViewModel parent)
    {
        _Parent = parent;
        _Parent.PropertyChanged += Parent_PropertyChanged;
    }

    public void OnShow()
    {
        _SelectedInspectionFormTemplate = InspectionFormTemplateLogic.GetSelectedForInspection(_Parent.Inspection);
        InspectionFormTemplateLogic.IsRefreshingChanged += InspectionFormTemplateLogic_IsRefreshingChanged;
        InspectionFormTemplateLogic.SelectedInspectionFormTemplateChanged += InspectionFormTemplateLogic_SelectedInspectionFormTemplateChanged;

        ShowRepairShopNotSetupNotificationIfNeeded();
    }

    public void OnHide()
    {
        InspectionFormTemplateLogic.IsRefreshingChanged -= InspectionFormTemplateLogic_IsRefreshingChanged;
        InspectionFormTemplateLogic.SelectedInspectionFormTemplateChanged -= InspectionFormTemplateLogic_SelectedInspectionFormTemplateChanged;
    }

    /// <summary>
    /// Empty means there is no RO number and the item list is null or has no entries.
    /// </summary>
    private bool IsInspectionEmpty => string.IsNullOrEmpty(_Parent.Inspection.RoNumber) &&
                                      (_Parent.Items == null || _Parent.Items.Count == 0);

    public bool ShowPanel => ShowSingleItemLegend || ShowFullInspectionLegend || ShowInspectionFormTemplateDescription;

    /// <summary>
    /// Unlike the legends, this ignores the RO number: it shows whenever the panel is not in
    /// single-item mode and there are no items.
    /// </summary>
    public bool ShowInspectionFormTemplateDescription => !_Parent.SingleItemMode &&
                                                         (_Parent.Items == null || _Parent.Items.Count == 0);

    public bool ShowFullInspectionLegend => !_Parent.SingleItemMode && IsInspectionEmpty;

    public bool ShowSingleItemLegend => _Parent.SingleItemMode && IsInspectionEmpty;

    public InspectionFormTemplate SelectedInspectionFormTemplate => _SelectedInspectionFormTemplate;

    public string SelectedInspectionFormTemplateName => SelectedInspectionFormTemplate?.InspectionFormTemplateName ?? "";

    public bool IsTemplateLoading => InspectionFormTemplateLogic.IsRefreshing;

    private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    void InspectionFormTemplateLogic_IsRefreshingChanged(object sender, EventArgs e)
    {
        _Parent.RunOnUiThread(() => { OnPropertyChanged(nameof(IsTemplateLoading)); }, nameof(InspectionFormTemplateLogic_IsRefreshingChanged));
    }

    void InspectionFormTemplateLogic_SelectedInspectionFormTemplateChanged(object sender, EventArgs e)
    {
        // Re-reads the selection before notifying, so bindings that read
        // SelectedInspectionFormTemplate get the new value.
        _SelectedInspectionFormTemplate = InspectionFormTemplateLogic.GetSelectedForInspection(_Parent.Inspection);
        _Parent.RunOnUiThread(() => { OnPropertyChanged(nameof(SelectedInspectionFormTemplate)); }, nameof(InspectionFormTemplateLogic_SelectedInspectionFormTemplateChanged));
    }

    private void ShowRepairShopNotSetupNotificationIfNeeded()
    {
        if (IsTemplateLoading || _SelectedInspectionFormTemplate != null || _RepairShopNotSetupNotificationShown)
            return;

        // Set before the delay, so another OnShow within the 200 ms sees the flag and does not
        // queue a second dialog.
        _RepairShopNotSetupNotificationShown = true;
        _Parent.ExecuteAfterDelay(() =>
        {
            if (IsTemplateLoading)
            {
                // Clears the flag so a later OnShow can check again once template loading has
                // finished.
                _RepairShopNotSetupNotificationShown = false;
                return;
            }

            if (_SelectedInspectionFormTemplate != null)
                return;

            // Queries again because a template may have been selected during the delay.
            _SelectedInspectionFormTemplate = InspectionFormTemplateLogic.GetSelectedForInspection(_Parent.Inspection);
            if (_SelectedInspectionFormTemplate != null)
                return;

            LogHelper.Info("RepairShopNotSetupNotification is shown");
            IocHelper.Get<IDialogInterop>().ShowDialog(_Parent.View, null, CmMessages.InspectionFormTemplate.RepairShopConfigurationNotComplete, o => { }, "OK", null, null);
        }, 200L, nameof(ShowRepairShopNotSetupNotificationIfNeeded));
    }
}
