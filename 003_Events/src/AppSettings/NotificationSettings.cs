/*
 * Plain settings holders filled by XmlSerializer: every property is read from an attribute of its
 * element, so the name given in XmlAttribute, not the property name, must match the configuration
 * file. The public parameterless constructors are what XmlSerializer needs to create each object.
 */
using System.Xml.Serialization;
using Events.Services;


namespace Events.AppSettings
{
    public class NotificationSettings
    {
        public NotificationSettings()
        {
        }

        /// <summary>
        /// The XML attribute is named NotificationConnectionString while the property is
        /// ConnectionString; renaming the property keeps the file format, but changing this string
        /// does not.
        /// </summary>
        [XmlAttribute("NotificationConnectionString")]
        public string ConnectionString { get; set; }

        [XmlAttribute("NotificationHub")]
        public string NotificationHub { get; set; }

        [XmlAttribute("NotificationTag")]
        public string NotificationTag { get; set; }
    }

    /// <summary>
    /// Uses to configure logging.
    /// </summary>
    public class Logger
    {
        public Logger()
        {
        }

        /// <value>The level.</value>
        [XmlAttribute("level")]
        public LogLevel Level { get; set; }

        public override string ToString()
        {
            // Prints the name of the LogLevel member inside brackets, for logs and the debugger.
            return string.Format("[Logger: level={0}]", Level);
        }
    }

    public class SocialSettings
    {
        public SocialSettings()
        {
        }

        [XmlAttribute("VkAppId")]
        public string VkAppId { get; set; }

        [XmlAttribute("VkToken")]
        public string VkToken { get; set; }

        [XmlAttribute("FbAppId")]
        public string FbAppId { get; set; }
    }
}
