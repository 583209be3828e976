/*
 * Maps the attributes of an XML Application element onto an id and two navigation bar colour
 * strings.
 */
using System.Xml.Serialization;

namespace Events
{
    [XmlRoot("Application")]
    public class BundledSettingsData
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor.
        /// </summary>
        public BundledSettingsData()
        {
        }

        [XmlAttribute("id")]
        public int ApplicationId { get; set; }

        [XmlAttribute("navbarColor")]
        public string ApplicationBarColor { get; set; }

        [XmlAttribute("navbarControlsColor")]
        public string ApplicationBarControlsColor { get; set; }
    }
}
