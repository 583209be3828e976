/*
 * Lists view states; NotLoaded is an alias equal to NotVisible.
 */
namespace Events
{
	public enum ViewState {NotVisible, Prerendered, Rendered, Updated, Intended, NotLoaded = NotVisible}
}
