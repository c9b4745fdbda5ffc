using WellaVik.Business;
using WellaVik.DataContract;
using WellaVik.WcfClient;

namespace OrmTest
{
    public class HistoryInspectionItemModel : InspectionItemModel
    {
        /// <summary>
        /// Always passes true to the base constructor for history items.
        /// </summary>
        public HistoryInspectionItemModel(ShortInspectionItemInfo dataContract) :
            base(dataContract, true)
        {
        }

        /// <summary>
        /// Always returns false, so history items stay editable.
        /// </summary>
        public override bool IsReadonly
        {
            get
            {
                return false;
            }
        }
    }
}
