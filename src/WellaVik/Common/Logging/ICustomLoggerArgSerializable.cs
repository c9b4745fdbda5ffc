/*
 * Lets an object turn itself into a string using a serializer passed in.
 */
using WellaVik.Common.Interfaces;

namespace WellaVik.Common.Logging
{
	public interface ICustomLoggerArgSerializable
	{
		string Serialize(ISerializer serializer);
	}
}
