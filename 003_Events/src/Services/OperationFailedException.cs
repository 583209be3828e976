using System;

namespace Events.Services
{
    /// <summary>
    /// A platform service could not carry out the requested operation.
    /// </summary>
    public class OperationFailedException : Exception
    {
    }
}
