using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;

namespace IOTControl
{
    internal static class JsonService
    {
        ///<summary>
        /// function for converting the given object to a JSON string
        ///</summary>
        public static string SerializeJSon<T>(T t)
        {
            MemoryStream ms = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            DataContractJsonSerializerSettings opts = new DataContractJsonSerializerSettings();
            ser.WriteObject(ms, t);
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }


        ///<summary>
        /// function for converting the given JSON string to the specific object type
        ///</summary>
        public static T DeserializeJSon<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            T obj = (T)ser.ReadObject(ms);
            return obj;
        }
    }
}
