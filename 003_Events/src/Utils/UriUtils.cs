#region Using Directives

using System;
using System.IO;
using System.Linq;

#endregion

namespace Events.Utils
{
  public static class UriUtils
  {
    /// <summary>
    /// Creates a copy of provided URI that leads to specified path
    /// </summary>
    /// <param name="self">URI to alter</param>
    /// <param name="path">New path</param>
    /// <returns>Copy of URI with altered path</returns>
    public static Uri WithPath(this Uri self, string path)
    {
      var builder = new UriBuilder(self);
      builder.Path = path;

      return builder.Uri;
    }

    /// <summary>
    /// Creates a copy of provided URI that leads to specified path and parameters
    /// </summary>
    /// <param name="self">URI to alter</param>
    /// <param name="pathAndQuery">New path and query</param>
    /// <returns>Copy of URI with altered path</returns>
    public static Uri WithPathAndQuery(this Uri self, string pathAndQuery)
    {
      // The string is split only at the first '?', so "a/b?x=1?y" gives the path "a/b" and the
      // query "x=1?y".
      var splitted = pathAndQuery.Split(new[] { '?' }, 2);

      var builder = new UriBuilder(self);
      builder.Path = splitted.First();

      // Without a '?', the query already on the URI is kept.
      if (splitted.Length > 1)
      {
        builder.Query = splitted.LastOrDefault() ?? string.Empty;
      }

      return builder.Uri;
    }

    /// <summary>
    /// Creates a copy of provided URI that leads to specified path that formatted according to specified parameters 
    /// </summary>
    /// <param name="self">URI to alter</param>
    /// <param name="pathFormat">New path format</param>
    /// <returns>Copy of URI with altered path</returns>
    public static Uri WithPathFormat(this Uri self, string pathFormat, params object[] pathParams)
    {
      // Braces in the format must be doubled, or string.Format throws a FormatException.
      return self.WithPath(string.Format(pathFormat, pathParams));
    }

    /// <summary>
    /// Creates a copy of provided URI that has specified GET query clause
    /// </summary>
    /// <param name="self">URI to alter</param>
    /// <param name="query">Query to apply</param>
    /// <returns>Copy of URI with altered query</returns>
    public static Uri WithQuery(this Uri self, string query)
    {
      var builder = new UriBuilder(self);
      // The existing query is replaced, not merged.
      builder.Query = query;

      return builder.Uri;
    }

    /// <summary>
    /// Creates a copy of provided URI that has specified formatted according to specified parameters GET query clause
    /// </summary>
    /// <param name="self">URI to alter</param>
    /// <param name="queryFormat">Query format to apply</param>
    /// <returns>Copy of URI with altered query</returns>
    public static Uri WithQueryFormat(this Uri self, string queryFormat, params object[] queryParams)
    {
      return self.WithQuery(string.Format(queryFormat, queryParams));
    }

    /// <summary>
    /// Creates a copy of provided URI that has appended path
    /// </summary>
    /// <param name="self">URI to alter</param>
    /// <param name="toAppend">Directory name to append</param>
    /// <returns>Copy of URI with appended path</returns>
    public static Uri AppendPath(this Uri self, string toAppend)
    {
      var builder = new UriBuilder(self);
      if (builder.Path == null)
      {
        builder.Path = toAppend;
      }
      else
      {
        // Path.Combine uses the platform separator and discards the base path when toAppend is
        // rooted, so "/a" + "/b" gives "/b".
        var path = Path.Combine(builder.Path, toAppend);
        builder.Path = path;
      }
      return builder.Uri;
    }
  }
}
