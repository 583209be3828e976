/*
 * Builds a request with a string body that starts as a POST with content type "application/json"
 * and no body. Body sets the text to send and returns the builder for chaining.
 */
using System;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events.Net
{
    public sealed class MvxStringRestRequestBuilder : BaseMvxRequestBuilder<MvxStringRestRequestBuilder, MvxStringRestRequest>
    {
        public MvxStringRestRequestBuilder(Uri uri)
            : base(new MvxStringRestRequest(uri, null, "POST", "application/json", null))
        {
            
        }

        public MvxStringRestRequestBuilder Body(string body)
        {
            Request.Body = body;
            return Self;
        }
    }
}
