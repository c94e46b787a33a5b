namespace TalvaNor.Database.Models
{
    /// <summary>
    /// Who the metrics belong to, sent with every record.
    /// </summary>
    public class Metadata
    {
        public string userUuid { get; set; }
        public string hostName { get; set; }
        public string clientName { get; set; }
    }
}
