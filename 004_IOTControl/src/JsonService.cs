/*
 * Converts objects to and from JSON strings with DataContractJsonSerializer, using UTF-8 for the
 * bytes in between.
 */
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;
namespace IOTControl
{
    public static class JsonService
    {
        public static string SerializeJSon<T>(T t)
        {
            MemoryStream ms = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            ser.WriteObject(ms, t);
            // ToArray copies only the written bytes, so the string holds exactly the serialized
            // output.
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }

        public static T DeserializeJSon<T>(string jsonString)
        {
            //We need to convert the string into bytes
            //so that we can use a memory stream
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(
                        Encoding.UTF8.GetBytes(jsonString));
            return (T)ser.ReadObject(ms);
        }
    }
}
