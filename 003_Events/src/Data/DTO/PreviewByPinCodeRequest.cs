/*
 * Request body that carries a PIN, serialized to JSON as a "pin" property.
 */
#region Using Directives

using System.Diagnostics;
using Newtonsoft.Json;

#endregion

namespace Events.Data.DTO
{
  [DebuggerDisplay("[PreviewByPinCodeRequest Pin={Pin}]")]
  internal sealed class PreviewByPinCodeRequest
  {
    [JsonProperty("pin")]
    public string Pin
    {
      get;
      set;
    }
  }
}
