/*
 * Value object pairing an optional Money price with an optional quantity. Two instances are equal
 * only when both parts match.
 */
using WellaVik.Infrastructure.Model;

namespace WellaVik.Business.Inspections.CommandStack.Model.ValueObjects
{
    public class PartsInfo : ValueObject<PartsInfo>
    {
        public PartsInfo(Money price, int? quantity)
        {
            Price = price;
            Quantity = quantity;
        }

        public Money Price { get; }
        public int? Quantity { get; }

        protected override bool EqualsImplement(PartsInfo other)
        {
            return Price == other.Price && Quantity == other.Quantity;
        }

        protected override int GetHashCodeImplement()
        {
            // Missing parts add 0, and an int hashes to itself, so a null price with quantity 3
            // hashes to 3.
            var r = 0;
            if (Price != null)
                r = Price.GetHashCode();

            if (Quantity != null)
                r += Quantity.Value.GetHashCode();

            return r;
        }
    }
}
