namespace WellaVik.Infrastructure.Model
{
	/// <summary>
	/// Equality by value: two instances are equal when the subclass says their values are.
	/// </summary>
	public abstract class ValueObject<T> where T : ValueObject<T>
	{
		protected abstract bool EqualsImplement(T other);

		protected abstract int GetHashCodeImplement();

		public override bool Equals(object obj)
		{
			var other = obj as T;
			return other != null && (ReferenceEquals(this, other) || EqualsImplement(other));
		}

		public override int GetHashCode()
		{
			return GetHashCodeImplement();
		}
	}
}
