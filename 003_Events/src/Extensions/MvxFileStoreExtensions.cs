/*
 * Reads a whole file from an IMvxFileStore as text, asynchronously. Disposing the reader also
 * closes the stream it opened.
 */
#region Using Directives

using System;
using System.IO;
using System.Threading.Tasks;

using Cirrious.MvvmCross.Plugins.File;
using Cirrious.CrossCore;

#endregion

namespace Events.Extensions
{
  public static class MvxFileStoreExtensions
  {
    public static async Task<string> ReadTextFileAsync(this IMvxFileStore service, string path)
    {
      using (StreamReader reader = new StreamReader(service.OpenRead(path)))
      {
        // ConfigureAwait(false) lets the continuation run without returning to the caller's
        // synchronization context.
        return await reader.ReadToEndAsync().ConfigureAwait(false);
      }
    }
  }
}
