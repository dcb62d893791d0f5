/*
 * Reads and writes objects as JSON text files using Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.IO;

namespace Models
{
    public static class JsonIOTool
    {
        public static T ReadJsonFrom<T>(string path)
        {
            // A missing file returns default(T), which is null for classes, and a file holding
            // JSON null also gives null.
            if (!File.Exists(path))
                return default(T);
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }

        public static void WriteJson(object obj, string path)
        {
            // Writes indented JSON and replaces any existing file.
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, Formatting.Indented));
        }
    }
}
