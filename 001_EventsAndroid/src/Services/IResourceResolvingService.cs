/*
 * Maps a string name to an IResource that can be checked and opened.
 */
using Events.Android.Utils.Images;

namespace Events.Android.Services
{
	public interface IResourceResolvingService
	{
	    IResource ResolveName(string name);
	}
}
