// Stand-in for the plate recognition service: reads the comment segment (COM, 0xFFFE) of a JPEG.
using System.Text;

namespace WellaVik.Stubs.Server;

public static class JpegComment
{
	/// <summary>The text of the first COM segment before the image data, or null.</summary>
	public static string Read(byte[] jpeg)
	{
		if (jpeg == null || jpeg.Length < 4 || jpeg[0] != 0xFF || jpeg[1] != 0xD8)
			return null;
		var i = 2;
		while (i + 4 <= jpeg.Length && jpeg[i] == 0xFF)
		{
			var marker = jpeg[i + 1];
			var length = (jpeg[i + 2] << 8) | jpeg[i + 3];
			if (marker == 0xDA || length < 2 || i + 2 + length > jpeg.Length)
				return null;
			if (marker == 0xFE)
				return Encoding.UTF8.GetString(jpeg, i + 4, length - 2);
			i += 2 + length;
		}
		return null;
	}
}
