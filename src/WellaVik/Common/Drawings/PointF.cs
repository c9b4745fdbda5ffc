/*
 * A mutable float point whose equality compares X and Y exactly, with a hash built from the same
 * two values, so equal points hash alike.
 */
namespace WellaVik.Common.Drawings
{
	public struct PointF : IEquatable<PointF>
	{
		public PointF(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float X { get; set; }

		public float Y { get; set; }

		public bool Equals(PointF other)
		{
			return X == other.X && Y == other.Y;
		}

		public override bool Equals(object obj)
		{
			return obj is PointF && Equals((PointF)obj);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(X, Y);
		}
	}
}
