/*
 * Wraps a ShortInspectionItemInfo contract as an InspectionItemModel whose IsReadonly override
 * skips any base logic.
 */
using WellaVik.Business;
using WellaVik.DataContract;
using WellaVik.WcfClient;

namespace OrmTest
{
    public class HistoryInspectionItemModel : InspectionItemModel
    {
        /// <summary>
        /// Every instance passes the same fixed true flag to the base constructor.
        /// </summary>
        public HistoryInspectionItemModel(ShortInspectionItemInfo dataContract) :
            base(dataContract, true)
        {
        }

        /// <summary>
        /// Always returns true, so history items stay read-only.
        /// </summary>
        public override bool IsReadonly
        {
            get
            {
                return true;
            }
        }
    }
}
