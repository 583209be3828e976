/*
 * Names the server mode, with XML names equal to the member names.
 */
using System.Xml.Serialization;

namespace Events.AppSettings
{
	public enum ServerMode
	{
		[XmlEnum("Production")]
		Production,
		[XmlEnum("Test")]
		Test
	}
}
