using System;

namespace Events.ViewModels
{
    public enum PresentationHintType
    {
        /// <summary>
        /// The view is pushed over the current one.
        /// </summary>
        PushViewModel
    }

    /// <summary>
    /// Tells presenters how a view model's view is to be shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class PresentationHintAttribute : Attribute
    {
        public PresentationHintAttribute(PresentationHintType hintType)
        {
            HintType = hintType;
        }

        public PresentationHintType HintType { get; private set; }
    }
}
