namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// The lower-case property names are the JSON member names when serialized without attributes.
    /// </summary>
    public class SettingEntry
    {
        public string key { get; set; }
        public string value { get; set; }
    }
}
