/*
 * An immutable integer rectangle given by its top-left corner and its size; Empty is the default
 * value, with all four set to zero.
 */
namespace WellaVik.Common.Drawings
{
	public struct Rectangle
	{
		public static readonly Rectangle Empty = new Rectangle();

		public Rectangle(int x, int y, int width, int height)
		{
			Left = x;
			Top = y;
			Width = width;
			Height = height;
		}

		public int Left { get; }

		public int Top { get; }

		public int Width { get; }

		public int Height { get; }
	}
}
