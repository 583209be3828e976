/*
 * Builds a multipart form POST request whose content type is set to "application/json". Each
 * AddFile or AddData call appends one upload part to the request's StreamsToSend list. Each call
 * returns the builder, so parts can be chained and are added in call order.
 */
using System;
using Cirrious.MvvmCross.Plugins.Network.Rest;

namespace Events.Net
{
    public sealed class MvxMultipartRequestBuilder : BaseMvxRequestBuilder<MvxMultipartRequestBuilder, MvxMultiPartFormRestRequest>
    {
        public MvxMultipartRequestBuilder(Uri uri) 
            : base(new MvxMultiPartFormRestRequest(uri, "POST", "application/json", null))
        {
            
        }

        public MvxMultipartRequestBuilder AddFile(string name, string fileName, string contentType, string path)
        {
            Request.StreamsToSend.Add(new MvxMultiPartFormRestRequest.FileStreamForUpload(name, fileName, contentType, path));
            return Self;
        }

        public MvxMultipartRequestBuilder AddData(string name, string fileName, string contentType, byte[] data)
        {
            Request.StreamsToSend.Add(new MvxMultiPartFormRestRequest.MemoryStreamForUpload(name, fileName, contentType, data));
            return Self;
        }
    }
}
