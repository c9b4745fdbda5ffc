/*
 * Writes an object as data-contract XML into a string and reads it back into T or into a type
 * found by name, using a new serializer on each call.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace WellaVik.Common.Helpers
{
	/// <summary>
	/// Data-contract XML round trip of saved screen and model state; a null object gives null.
	/// </summary>
	public static class SerializationHelper
	{
		public static string SerializeDataContract(object obj)
		{
			if (obj == null)
				return null;

			var serializer = new DataContractSerializer(obj.GetType());
			using (var stringWriter = new StringWriter())
			{
				using (var xmlWriter = XmlWriter.Create(stringWriter))
				{
					serializer.WriteObject(xmlWriter, obj);
				}
				// The string is read only after the XmlWriter has been disposed, which flushes
				// everything it buffered.
				return stringWriter.ToString();
			}
		}

		public static T DeserializeDataContract<T>(string serialized)
		{
			return (T)DeserializeDataContract(typeof(T), serialized);
		}

		public static object DeserializeDataContract(string typeName, string serialized)
		{
			// Passing true makes an unknown name throw instead of giving null; types outside the
			// calling assembly and mscorlib need an assembly-qualified name.
			return DeserializeDataContract(Type.GetType(typeName, true), serialized);
		}

		private static object DeserializeDataContract(Type type, string serialized)
		{
			var serializer = new DataContractSerializer(type);
			using (var xmlReader = XmlReader.Create(new StringReader(serialized)))
			{
				return serializer.ReadObject(xmlReader);
			}
		}
	}
}
