/*
 * Writes log messages to the Android system log. Messages below the minimum level set at
 * construction are dropped, and each remaining level is mapped to the matching Log call.
 */
using System;
using Android.Util;
using Events.Logging;
using Logger = Events.Services.Logger;
using LogLevel = Events.Services.LogLevel;

namespace Events.Android.Services
{
    class DroidLog : Logger, ILogWriter
    {
        readonly LogLevel _minimumLevel;

        public DroidLog(LogLevel minimumLevel)
        {
            _minimumLevel = minimumLevel;
        }

        public override void Error(string tag, Exception ex)
        {
        }

        public override void Write(LogLevel lvl, string tag, string message)
        {
            // Compares enum values numerically, so filtering depends on the declared order of
            // LogLevel members. A level that passes but has no case below is written nowhere.
            if (lvl < _minimumLevel) return;

            switch (lvl)
            {
                case LogLevel.Error:
                    Log.Error(tag, message);
                    break;
                case LogLevel.Warning:
                    Log.Warn(tag, message);
                    break;
                case LogLevel.Info:
                    Log.Info(tag, message);
                    break;
                case LogLevel.Verbose:
                    Log.Verbose(tag, message);
                    break;
                case LogLevel.Debug:
                    Log.Debug(tag, message);
                    break;
            }
        }

        /// <summary>
        /// Routes the interface call to the public override, so both entry points share the same
        /// filtering.
        /// </summary>
        void ILogWriter.Write(LogLevel lvl, string tag, string message)
        {
            Write(lvl, tag, message);
        }
    }
}
