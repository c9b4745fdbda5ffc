using Newtonsoft.Json;
using WellaVik.Common.Interfaces;

namespace WellaVik.Common.Helpers
{
	/// <summary>
	/// JSON serializer of the app and of its server: subtypes travel with their type names, so
	/// polymorphic lists of data contracts keep their members.
	/// </summary>
	public class JsonSerializerImplementation : ISerializer
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.Auto,
			NullValueHandling = NullValueHandling.Ignore
		};

		public string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj, Settings);
		}

		public T Deserialize<T>(string text)
		{
			return JsonConvert.DeserializeObject<T>(text, Settings);
		}
	}
}
