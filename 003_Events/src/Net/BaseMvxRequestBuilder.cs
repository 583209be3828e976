using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events.Net
{
    /// <summary>
    /// Fluent base of the request builders: each call changes Request and returns the builder.
    /// </summary>
    public abstract class BaseMvxRequestBuilder<TBuilder, TRequest>
        where TBuilder : BaseMvxRequestBuilder<TBuilder, TRequest>
        where TRequest : MvxRestRequest
    {
        private readonly TRequest _request;

        protected BaseMvxRequestBuilder(TRequest request)
        {
            _request = request;
        }

        public TRequest Request
        {
            get { return _request; }
        }

        protected TBuilder Self
        {
            get { return (TBuilder)this; }
        }

        /// <summary>
        /// Sets the header, replacing an earlier value of the same name.
        /// </summary>
        public TBuilder Header(string name, string value)
        {
            _request.Headers[name] = value;
            return Self;
        }
    }
}
