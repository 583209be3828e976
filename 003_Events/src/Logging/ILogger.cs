/*
 * Declares a tagged logger with five levels. Each level takes either a plain message or a format
 * with arguments, and Error has further overloads for exceptions. The CustomResolver attribute
 * names LoggerIocResolver as the type that resolves this interface.
 */
using System;
using Cirrious.MvvmCross.Plugins.File;
using Events.IOC;
using Events.Services;

namespace Events.Logging
{
    [CustomResolver(typeof(LoggerIocResolver))]
    public interface ILogger
    {
        string Tag { get; }

        void Verbose(string message);

        void Verbose(string format, params object[] args);

        void Debug(string message);

        void Debug(string format, params object[] args);

        void Info(string message);

        void Info(string format, params object[] args);

        void Warning(string message);

        void Warning(string format, params object[] args);

        void Error(string message);

        void Error(string format, params object[] args);

        void Error(Exception ex);

        void Error(string message, Exception ex);
    }
}
