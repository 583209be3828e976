using System;
using System.IO;

namespace Events.EVResource
{
    /// <summary>
    /// A resource that does not exist; it opens as an empty stream.
    /// </summary>
    public sealed class EmptyResource : IResource
    {
        public string Name
        {
            get { return string.Empty; }
        }

        public Uri Uri
        {
            get { return null; }
        }

        public bool Exists
        {
            get { return false; }
        }

        public Stream Open()
        {
            return Stream.Null;
        }
    }
}
