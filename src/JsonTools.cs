/*
 * Thin static wrappers that serialize and deserialize with Json.NET's JsonConvert using default
 * settings.
 */
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
public class JsonTools
{
    public static T Deserialize<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }
    public static string Serialize(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }

}
