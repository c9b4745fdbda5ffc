/*
 * An immutable float rectangle that adds Right, Bottom, IsEmpty and exact value equality to its
 * corner and size; the hash uses the same four values as Equals.
 */
namespace WellaVik.Common.Drawings
{
	public struct RectangleF : IEquatable<RectangleF>
	{
		public static readonly RectangleF Empty = new RectangleF();

		public RectangleF(float x, float y, float width, float height)
		{
			Left = x;
			Top = y;
			Width = width;
			Height = height;
		}

		public float Left { get; }

		public float Top { get; }

		public float Width { get; }

		public float Height { get; }

		/// <summary>
		/// Derived, not stored: Left 10 and Width 5 give Right 15, and a negative width puts Right
		/// to the left of Left.
		/// </summary>
		public float Right => Left + Width;

		public float Bottom => Top + Height;

		/// <summary>As System.Drawing: a rectangle without area is empty.</summary>
		public bool IsEmpty => Width <= 0 || Height <= 0;

		public bool Equals(RectangleF other)
		{
			return Left == other.Left && Top == other.Top && Width == other.Width && Height == other.Height;
		}

		public override bool Equals(object obj)
		{
			return obj is RectangleF && Equals((RectangleF)obj);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(Left, Top, Width, Height);
		}
	}
}
