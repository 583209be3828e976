/*
 * Serializable exception that carries only a message and adds no members of its own.
 */
using System;

namespace Events.Android.Controls
{
    [Serializable]
    internal sealed class NavigationHeaderBuildException : Exception
    {
        #region Constructors

        public NavigationHeaderBuildException(string message)
            : base(message)
        {
        }

        #endregion Constructors
    }
}
