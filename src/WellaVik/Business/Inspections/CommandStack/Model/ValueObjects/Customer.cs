/*
 * Immutable customer value object with five contact strings, any of which may be null. Equality
 * and hashing cover all five fields, while ToString shows only the first and last name. With
 * derives a modified copy, and CreateOrGetNull turns input that is blank in every field into null.
 */
using WellaVik.Infrastructure.Model;

namespace WellaVik.Business.Inspections.CommandStack.Model.ValueObjects
{
    public class Customer : ValueObject<Customer>
    {
        public Customer(string firstName, string lastName, string email, string mobile, string landline)
        {
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Mobile = mobile;
            Landline = landline;
        }

        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Mobile { get; }
        public string Landline { get; }

        public override string ToString()
        {
            // Null parts interpolate as empty text, so a customer without a first name prints with
            // a leading space.
            return $"{FirstName} {LastName}";
        }

        protected override bool EqualsImplement(Customer other)
        {
            return FirstName == other.FirstName
                   && LastName == other.LastName
                   && Email == other.Email
                   && Mobile == other.Mobile
                   && Landline == other.Landline;
        }

        protected override int GetHashCodeImplement()
        {
            // Each null field adds 0, so the hash is defined for any combination of missing
            // values.
            return (FirstName?.GetHashCode() ?? 0)
                   + (LastName?.GetHashCode() ?? 0)
                   + (Email?.GetHashCode() ?? 0)
                   + (Mobile?.GetHashCode() ?? 0)
                   + (Landline?.GetHashCode() ?? 0);
        }

        public Customer With(string firstName = null, string lastName = null, string email = null,
            bool setEmailToNull = false,
            string mobile = null, bool setMobileToNull = false, string landline = null, bool setLandlineToNull = false)
        {
            // A null argument keeps the current value, so the first and last name can be changed
            // but never cleared. Email, mobile and landline are cleared only through
            // setEmailToNull, setMobileToNull and setLandlineToNull. These flags win over a given
            // value, so With(mobile: "1", setMobileToNull: true) yields a null Mobile.
            var newFirstName = firstName ?? FirstName;
            var newLastName = lastName ?? LastName;
            var newEmail = setEmailToNull ? null : email ?? Email;
            var newMobile = setMobileToNull ? null : mobile ?? Mobile;
            var newLandline = setLandlineToNull ? null : landline ?? Landline;

            return new Customer(newFirstName, newLastName, newEmail, newMobile, newLandline);
        }

        public static Customer CreateOrGetNull(string firstName, string lastName, string email, string mobile,
            string landline)
        {
            var c = new Customer(firstName, lastName, email, mobile, landline);

            // Both null and empty strings count as blank here. A non-null result still keeps any
            // empty strings exactly as given.
            if (string.IsNullOrEmpty(c.FirstName) && string.IsNullOrEmpty(c.LastName) && string.IsNullOrEmpty(c.Email)
                && string.IsNullOrEmpty(c.Mobile) && string.IsNullOrEmpty(c.Landline))
                return null;

            return c;
        }
    }
}
