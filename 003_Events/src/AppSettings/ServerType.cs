/*
 * Names the server type; XmlEnum fixes its names in serialized XML.
 */
using System.Xml.Serialization;
namespace Events.AppSettings
{
	public enum ServerType
	{
		[XmlEnum("Staging")]
		Staging,

		[XmlEnum("Live")]
		Live
	}
}
