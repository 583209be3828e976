namespace Events.Android.Controls
{
    /// <summary>
    /// What an offscreen renderable view prepares for a model in Render and applies in Update;
    /// each view keeps its own render type.
    /// </summary>
    public interface IRender
    {
    }
}
