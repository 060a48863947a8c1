using System.Xml.Serialization;

namespace EvriRa.Model
{
    /// <summary>
    /// A language file's resources root, read by XmlSerializer: its string and string-array
    /// entries, which LanguageService flattens into keys.
    /// </summary>
    [XmlRoot("resources")]
    public class LanguageResources
    {
        [XmlElement("string")]
        public LanguageString[]? String { get; set; }

        [XmlElement("string-array")]
        public LanguageStringArray[]? StringArray { get; set; }
    }

    /// <summary>
    /// A string entry: its text pieces, and the pieces marked as headings with b elements.
    /// </summary>
    public class LanguageString
    {
        [XmlAttribute]
        public string? name { get; set; }

        [XmlText]
        public string[]? Text { get; set; }

        public string? u { get; set; }

        [XmlElement]
        public string[]? b { get; set; }
    }

    public class LanguageStringArray
    {
        [XmlAttribute]
        public string? name { get; set; }

        [XmlElement]
        public string[]? item { get; set; }
    }
}
