/*
 * Value object pairing an item type id with optional details text. Two instances are equal only
 * when both fields match.
 */
using WellaVik.Common.Helpers;
using WellaVik.Infrastructure.Model;

namespace WellaVik.Business.Inspections.CommandStack.Model.Templates
{
    public class InspectionItemTypeDetails : ValueObject<InspectionItemTypeDetails>
    {
        public InspectionItemTypeDetails(int typeId, string details)
        {
            TypeId = typeId;
            Details = details;
        }

        public int TypeId { get; }
        public string Details { get; }

        protected override bool EqualsImplement(InspectionItemTypeDetails other)
        {
            return TypeId == other.TypeId && Details == other.Details;
        }

        protected override int GetHashCodeImplement()
        {
            // Null Details adds 0, so TypeId 5 with no details hashes to 5. Equal values always
            // produce the same sum.
            return TypeId + (Details?.GetHashCode() ?? 0);
        }
    }
}
