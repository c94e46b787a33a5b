using System.IO;
using Newtonsoft.Json;

namespace GarleVik.Configuration
{
    /// <summary>
    /// Reads and writes JSON settings files with Newtonsoft.Json.
    /// </summary>
    public static class ConfigurationParser
    {
        public static T Parse<T>(string configFile)
        {
            string jsonText;
            // FileShare.ReadWrite lets the file be read while another handle has it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(configFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                jsonText = reader.ReadToEnd();
            }

            // An empty or whitespace-only file yields default(T), null for classes, rather than a
            // parse error.
            if (string.IsNullOrWhiteSpace(jsonText))
            {
                return default;
            }
            
            return JsonConvert.DeserializeObject<T>(jsonText);
        }

        /// <summary>
        /// Overwrites outPath with indented JSON.
        /// </summary>
        public static void Serialize(string outPath, object configuration)
        {
            var jsonText = JsonConvert.SerializeObject(configuration, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(outPath, jsonText);
        }
    }
}
