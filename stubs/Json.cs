// Stand-in for the outside Libronix.Utility.Json library: hands on to Newtonsoft.Json's default settings.
using Newtonsoft.Json;

namespace Libronix.Utility.Json;

public static class JsonUtility
{
	public static string ToJson(this object value) => JsonConvert.SerializeObject(value);

	public static T FromJson<T>(this string json) => JsonConvert.DeserializeObject<T>(json);
}
