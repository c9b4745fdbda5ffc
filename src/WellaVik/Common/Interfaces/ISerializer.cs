/*
 * Turns objects into text and back; the logger bases use Serialize for logged values.
 */
namespace WellaVik.Common.Interfaces
{
	public interface ISerializer
	{
		string Serialize(object obj);

		T Deserialize<T>(string text);
	}
}
