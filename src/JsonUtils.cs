/*
 * Wraps Newtonsoft.Json with shared settings for the model classes' Clone and Hash methods. Both
 * directions ignore null values, so after a serialize-then-deserialize round trip the target keeps
 * its constructor defaults wherever the source held null.
 */
using Newtonsoft.Json;

namespace SyncScreenV3
{
    public class JsonUtils
    {


        /// <summary>
        /// json反序列化对象
        /// </summary>
        public static T JsonDeserialize<T>(string jsonText)
        {
            var opt = new JsonSerializerSettings();
            opt.NullValueHandling = NullValueHandling.Ignore;
            opt.StringEscapeHandling = StringEscapeHandling.EscapeNonAscii;

            return JsonConvert.DeserializeObject<T>(jsonText, opt);
        }


        /// <summary>
        /// 将对象序列化为json
        /// </summary>
        public static string JsonSerializer(object obj)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}
