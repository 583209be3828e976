using System;

namespace Events.Services
{
    /// <summary>
    /// A platform service could not carry out the requested operation.
    /// </summary>
    public class OperationFailedException : Exception
    {
        public OperationFailedException(string message)
            : base(message)
        {
        }

        public OperationFailedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
