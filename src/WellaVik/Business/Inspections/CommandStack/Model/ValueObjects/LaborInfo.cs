/*
 * Value object pairing an optional Money price with optional hours. Either part may be null, and
 * equality compares both parts.
 */
using WellaVik.Infrastructure.Model;

namespace WellaVik.Business.Inspections.CommandStack.Model.ValueObjects
{
    public class LaborInfo : ValueObject<LaborInfo>
    {
        public LaborInfo(Money price, double? timeInHours)
        {
            Price = price;
            TimeInHours = timeInHours;
        }

        public Money Price { get; }
        public double? TimeInHours { get; }

        protected override bool EqualsImplement(LaborInfo other)
        {
            return Price == other.Price && TimeInHours == other.TimeInHours;
        }

        protected override int GetHashCodeImplement()
        {
            // Each missing part contributes 0, so a null price with 2 hours hashes to the hash of
            // the double 2.0 alone.
            var r = 0;
            if (Price != null)
                r = Price.GetHashCode();

            if (TimeInHours != null)
                r += TimeInHours.Value.GetHashCode();

            return r;
        }
    }
}
