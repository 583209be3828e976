/*
 * Builds a plain REST request that starts as a GET with content type "application/json". The
 * string overload parses its argument with new Uri, which throws on a malformed URL.
 */
using System;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events.Net
{
    public sealed class MvxRestRequestBuilder : BaseMvxRequestBuilder<MvxRestRequestBuilder, MvxRestRequest>
    {
        public MvxRestRequestBuilder(Uri uri)
            : base(new MvxRestRequest(uri, "GET", "application/json", null))
        {
            
        }

        public MvxRestRequestBuilder(string url)
            : this(new Uri(url))
        {
            
        }
    }
}
