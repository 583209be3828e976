using System.Xml.Serialization;


namespace Events.AppSettings
{
    /// <Summary>
    /// This configuration class is used to setup the server in the local app.
    /// </Summary>
    public class ServerConfig
    {
        public ServerConfig()
        {
        }

        /// <summary>
        /// Bound to the "preview" XML attribute, while ServerMode is read from the element text.
        /// </summary>
        [XmlAttribute("preview")]
        public bool PreviewMode { get; set; }

        [XmlText]
        public ServerMode ServerMode { get; set; }

        [XmlAttribute("type")]
        public ServerType ServerType { get; set; }

        public override string ToString()
        {
            return string.Format("[ServerConfig: previewMode={0}, serverMode={1}, type= {2}]", PreviewMode, ServerMode, ServerType);
        }
    }
}
