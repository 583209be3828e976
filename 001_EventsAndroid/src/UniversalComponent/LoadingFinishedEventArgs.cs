/*
 * Event data carrying the URL whose loading finished, set only at construction.
 */
using System;

namespace Events.Android.UniversalComponent
{
    internal sealed class LoadingFinishedEventArgs : EventArgs
    {
        public LoadingFinishedEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }
}
