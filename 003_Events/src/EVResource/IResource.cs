/*
 * Describes a named resource with an address, an existence check and a stream to open.
 */
using System;
using System.IO;

namespace Events.EVResource
{
    public interface IResource
    {
        string Name { get; }
        Uri Uri { get; }
        bool Exists { get; }

        Stream Open();
    }
}
