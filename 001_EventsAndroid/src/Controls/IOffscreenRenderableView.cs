using Cirrious.MvvmCross.ViewModels;

namespace Events.Android.Controls
{
    /// <summary>
    /// Provides a way to render a view offscreen
    /// </summary>
    public interface IOffscreenRenderableView
    {
        /// <summary>
        /// Render creates the offscreen output for the model, and Update refreshes it.
        /// </summary>
        IRender Render(MvxViewModel model);
        void Update(IRender render);
    }
}
