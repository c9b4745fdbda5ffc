/*
 * Event data pairing a HistoryItemModel with an integer index. Both are set once by the
 * constructor and cannot be changed from outside.
 */
using System;

namespace WellaVik.UiController.ViewModels.History.EventArguments
{
    public class HistoryViewModelItemChangedEventArgs : EventArgs
    {
        public HistoryViewModelItemChangedEventArgs(HistoryItemModel historyItemModel, int index)
        {
            HistoryItemModel = historyItemModel;
            Index = index;
        }

        public HistoryItemModel HistoryItemModel { get; private set; }
        public int Index { get; private set; }
    }
}
