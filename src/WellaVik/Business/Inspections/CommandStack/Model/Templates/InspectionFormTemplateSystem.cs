/*
 * Value object for a named template system holding an ordered list of item type details. Equality
 * compares the name and then the list element by element.
 */
using System.Collections.Generic;
using System.Linq;
using WellaVik.Common.Helpers;
using WellaVik.Infrastructure.Model;

namespace WellaVik.Business.Inspections.CommandStack.Model.Templates
{
    public class InspectionFormTemplateSystem : ValueObject<InspectionFormTemplateSystem>
    {
        public InspectionFormTemplateSystem(string name, IEnumerable<InspectionItemTypeDetails> types)
        {
            Contract.Requires.NotNullOrEmpty(name, nameof(name));
            Contract.Requires.NotNull(types, nameof(types));
            // ToList copies the sequence, so later changes to the caller's collection leave Types
            // unchanged.
            Types = types.ToList();
            Name = name;
        }

        public string Name { get; }
        public IReadOnlyList<InspectionItemTypeDetails> Types { get; }

        protected override bool EqualsImplement(InspectionFormTemplateSystem other)
        {
            return Name == other.Name && Types.SequenceEqual(other.Types);
        }

        protected override int GetHashCodeImplement()
        {
            var r = Name.GetHashCode();

            // Summing ignores order but still agrees with SequenceEqual, because equal lists
            // always give equal sums. In an unchecked context, int addition wraps instead of
            // throwing.
            foreach (var t in Types)
            {
                r += t.GetHashCode();
            }

            return r;
        }
    }
}
