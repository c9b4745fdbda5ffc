/*
 * Base for screens that show one inspection and its items. OnShow runs LoadDataImplement through
 * DbContext.RunDbOperation. That call gets the inspection from the subclass's GetInspection, then
 * builds item models from GetItemsInfoList via CreateInspectionItemModel. Setting Items raises
 * change notification and then calls the OnItemsChanged hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WellaVik.Common.Interfaces;
using WellaVik.DataContract;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;

namespace OrmTest
{
    public abstract class InspectionViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Reads Inspection.Id, so it throws NullReferenceException until loading has set the
        /// inspection.
        /// </summary>
        public int InspectionId { get { return this.Inspection.Id; } }
        public Inspection Inspection { get { return _Inspection; }  }

        Inspection _Inspection;
        IList<InspectionItemModel> _Items;

        #region Protected

        protected abstract Inspection GetInspection();

        protected InspectionViewModelBase (IView view, IBackgroundThreadRunner backgroundThreadRunner) : base (view, backgroundThreadRunner)
        {
        }

        protected virtual IList<ShortInspectionItemInfo> GetItemsInfoList()
        {
            // Uses the loaded inspection's Id, so it must run after _Inspection is assigned.
            return InspectionItemLogic.GetShortInspectionItemInfoList(_Inspection.Id);
        }

        protected virtual void OnItemsChanged()
        {
        }

        protected virtual void LoadDataImplement()
        {
            this._Inspection = GetInspection();
            if (this._Inspection == null)
            {
                // A null result stops loading here, so Items keeps its previous value.
                throw new InvalidOperationException("Target inspection not found");
            }
            // The inspection is assigned first because the default GetItemsInfoList reads its Id.
            Items = GetItemsInfoList().Select(x => CreateInspectionItemModel(x)).ToList();
        }

        protected virtual InspectionItemModel CreateInspectionItemModel(ShortInspectionItemInfo inspectionItemInfo)
        {
            // The base version always creates items with IsOnHistory false.
            return new InspectionItemModel(inspectionItemInfo, false);
        }

        #endregion

        #region Public

        public virtual IList<InspectionItemModel> Items 
        { 
            get
            {
                return _Items;
            }
            private set
            {
                // Reference comparison means only the same list instance is skipped; a new list
                // with equal contents still notifies and calls OnItemsChanged.
                if (_Items == value)
                {
                    return;
                }
                _Items = value;
                OnPropertyChanged("Items");
                OnItemsChanged();
            }
        }

        public override void OnShow()
        {
            base.OnShow();
          
            // Data is reloaded every time the view is shown.
            this.DbContext.RunDbOperation(LoadDataImplement);
        }

        #endregion
    }
}
