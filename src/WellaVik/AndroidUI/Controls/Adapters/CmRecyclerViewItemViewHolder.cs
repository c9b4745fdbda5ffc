/*
 * Connects a RecyclerView row to its data by treating the row view itself as the template: each
 * bound item is fed to it, then it is told it is shown, and told it is hidden when recycled.
 */
using App3.Interfaces;
using AndroidX.RecyclerView.Widget;

namespace WellaVik.AndroidUI.Controls.Adapters
{
    public class CmRecyclerViewItemViewHolder : RecyclerView.ViewHolder
    {
        public CmRecyclerViewItemViewHolder(global::Android.Views.View itemView) : base(itemView)
        {
            // The item view must implement IItemTemplate, or this cast throws
            // InvalidCastException.
            ItemTemplate = (IItemTemplate)itemView;
        }

        public object DataItem { get; private set; }
        public IItemTemplate ItemTemplate { get; }

        public virtual void Bind(object dataItem, int position)
        {
            DataItem = dataItem;
            ItemTemplate.OnSetDataModel(dataItem);
            ItemTemplate.OnShow();
        }

        public virtual void OnRecycled()
        {
            ItemTemplate.OnHide();
        }
    }
}
