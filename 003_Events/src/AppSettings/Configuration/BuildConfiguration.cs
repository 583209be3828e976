/*
 * Lists the two build configurations a build can report: Debug and Release.
 */
namespace Events.AppSettings.Configuration
{
	public enum BuildConfiguration {Debug, Release}
}
