/*
 * Completes a pending task with a stream response whose body has been read fully into memory.
 * OnSuccess clones the response's fields, puts a rewound MemoryStream copy of the body on the
 * clone, and passes the clone to the base callback.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events.Net
{
    internal sealed class MvxStreamResponseCallback : BaseMvxResponseCallback<MvxStreamRestResponse>
    {
        public MvxStreamResponseCallback(TaskCompletionSource<MvxStreamRestResponse> taskSource, CancellationToken cancellationToken)
            : base(taskSource, cancellationToken)
        {
        }

        public override void OnSuccess(MvxStreamRestResponse response)
        {
            var clone = CloneResponse(response);
            clone.Stream = CopyStream(response.Stream);
            base.OnSuccess(clone);
        }

        private Stream CopyStream(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            // CopyTo leaves the position at the end of the copy, so it is rewound for the reader
            // to start at the first byte.
            ms.Position = 0;
            return ms;
        }

        private MvxStreamRestResponse CloneResponse(MvxStreamRestResponse source)
        {
            var target = new MvxStreamRestResponse();
            target.CookieCollection = source.CookieCollection;
            target.StatusCode = source.StatusCode;
            // OnSuccess replaces this reference to the original stream with the in-memory copy.
            target.Stream = source.Stream;
            target.Tag = source.Tag;
            return target;
        }
    }
}
