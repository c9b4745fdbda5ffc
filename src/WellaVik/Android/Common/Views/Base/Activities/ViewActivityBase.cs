/*
 * Activity base that holds a model implementing INotifyPropertyChanged and keeps a PropertyChanged
 * subscription on the current model. Setting Model unsubscribes the old model, stores the new one
 * and subscribes if it is not null, so OnModelPropertyChanged only hears the current model.
 * OnCreate passes GetModelCreationArgument to OnCreateModel.
 */
using Android.OS;
using System.ComponentModel;

namespace WellaVik.Android.Common.Views.Base.Activities
{
    public abstract class ViewActivityBase<TModel> : ViewActivityBase
        where TModel : class, INotifyPropertyChanged
    {
        private TModel _Model;

        protected ViewActivityBase(int layoutId)
            : base(layoutId)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            // SavedState is set before base.OnCreate, so anything base.OnCreate calls can already
            // read it.
            SavedState = bundle;
            base.OnCreate(bundle);
            var createArgument = GetModelCreationArgument();
            OnCreateModel(createArgument);
        }

        public TModel Model
        {
            get { return _Model; }
            set
            {
                // Unsubscribing must run while _Model still holds the old value, since
                // UnsubscribeToModelEvents reads Model.
                OnModelChanging();

                _Model = value;

                OnModelChanged();
            }
        }

        protected virtual object GetModelCreationArgument()
        {
            return null;
        }

        protected Bundle SavedState { get; private set; }

        public virtual void OnCreateModel(object arg)
        {
        }

        public virtual void OnDataBind()
        {
            // By default this only tears down the existing binding, and overrides build new
            // bindings after calling it.
            DestroyDataBinding();
        }

        public virtual void OnModelChanging()
        {
            if (Model != null)
            {
                UnsubscribeToModelEvents();
            }
        }

        protected virtual void SubscribeToModelEvents()
        {
            (Model).PropertyChanged += OnModelPropertyChanged;
        }

        protected virtual void UnsubscribeToModelEvents()
        {
            (Model).PropertyChanged -= OnModelPropertyChanged;
        }

        public virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
        }

        public virtual void OnModelChanged()
        {
            if (Model != null)
            {
                SubscribeToModelEvents();
            }
        }

        public override void Close()
        {
            base.Close();
        }
    }
}
