/*
 * Non-negative money amount as a value object. FromAmmount maps a null decimal to a null Money
 * rather than to a Money of zero.
 */
using WellaVik.Common.Helpers;
using WellaVik.Infrastructure.Model;

namespace WellaVik.Business.Inspections.CommandStack.Model.ValueObjects
{
    public class Money : ValueObject<Money>
    {
        public static Money FromAmmount(decimal? ammount)
        {
            return ammount == null ? null : new Money(ammount.Value);
        }

        public Money(decimal ammount)
        {
            Contract.Requires.True(ammount >= decimal.Zero, "Money value must be zero or greater");
            Ammount = ammount;
        }

        public decimal Ammount { get; }

        protected override bool EqualsImplement(Money other)
        {
            // Decimal comparison ignores scale, so 1.0m and 1.00m are equal and also hash alike.
            return Ammount == other.Ammount;
        }

        protected override int GetHashCodeImplement()
        {
            return Ammount.GetHashCode();
        }
    }
}
