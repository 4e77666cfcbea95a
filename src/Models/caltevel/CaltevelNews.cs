/*
 * Holds one caltevel news item; apart from its numeric ID every field, createTime included,
 * accepts any string.
 */
namespace caltevel.Models.caltevel
{
    public class CaltevelNews
    {
        public int ID { get; set; }
        public string index { get; set; }
        public string title { get; set; }
        public string content { get; set; }
        public string intro { get; set; }
        public string createTime { get; set; }
        public string creator { get; set; }
    }
}
