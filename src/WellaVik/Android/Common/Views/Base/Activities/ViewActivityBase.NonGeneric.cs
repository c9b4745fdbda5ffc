using Android.App;
using Android.Content;
using Android.OS;
using WellaVik.AndroidUI.Interop;
using WellaVik.Common.Interfaces;

namespace WellaVik.Android.Common.Views.Base.Activities
{
    /// <summary>
    /// An activity showing one layout: OnCreate sets it through OnSetLayout; Close finishes the activity.
    /// </summary>
    public abstract class ViewActivityBase : Activity, IDestroyable, IViewModelPresenter
    {
        private readonly int _LayoutId;

        protected ViewActivityBase(int layoutId)
        {
            _LayoutId = layoutId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            OnSetLayout();
        }

        public virtual void OnSetLayout()
        {
            SetContentView(_LayoutId);
        }

        public virtual void Close()
        {
            Finish();
        }

        /// <summary>
        /// Detaches what binds the layout to the model; this base binds nothing.
        /// </summary>
        protected virtual void DestroyDataBinding()
        {
        }

        void IDestroyable.Destroy()
        {
            DestroyDataBinding();
        }

        public Context GetAndroidContext()
        {
            return this;
        }
    }
}
