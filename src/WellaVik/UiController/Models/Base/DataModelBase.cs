using WellaVik.Common.Other;
using WellaVik.UiController.Base;

namespace WellaVik.UiController.Models.Base
{
    /// <summary>
    /// Common base for models so all of them raise property change notifications.
    /// </summary>
    public abstract class ModelBase : Notifiable
    {
        #region Constructors
        
        protected ModelBase()
        {
        }

        #endregion
    }

    /// <summary>
    /// Represents base implementation of the data model
    /// </summary>
    public class DataModelBase<TDataContract> : ModelBase
        where TDataContract : class
    {
        #region Fields

        private TDataContract _DataContract;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelBase{TDataContract}"/> class.
        /// </summary>
        public DataModelBase()
            :this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelBase{TDataContract}"/> class.
        /// </summary>
        /// <param name="dataContract">The data contract.</param>
        public DataModelBase(TDataContract dataContract)
        {
            _DataContract = dataContract;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Gets the data contract.
        /// </summary>
        /// <value>
        /// The data contract.
        /// </value>
        internal TDataContract DataContract
        {
            get { return _DataContract; }
            set
            {
                // Reference comparison: reassigning the same instance raises no notification even
                // if its contents changed.
                if (ReferenceEquals(_DataContract, value))
                    return;

                _DataContract = value;
                OnPropertyChanged("DataContract");
            }
        }        
        #endregion
    }
}
