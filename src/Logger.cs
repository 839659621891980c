using log4net;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Cybelio.Common
{
    public class Logger
    {
        private static bool enableTracing;
        private static bool enableMemoryTracking;
        private static bool disableDebugBreak;

        /// <summary>
        /// Logs at Error with the exception attached. With a debugger attached, it also echoes the
        /// message to the debugger and breaks.
        /// </summary>
        public static void LogException(ILog log,Exception exc, MethodBase method)
        {
            string text = string.Format("Exception in {0} - {1}", method.ToString(), exc.Message);
            log.Error(text, exc);
            if (Debugger.IsAttached && !DisableDebugBreak)
            {
                Debugger.Log(1, "Exception", text);
                Debugger.Break();
            }
        }
        public static void LogException(ILog log, Exception exc, MethodBase method, string format, params string[] args)
        {
            // Throws FormatException if format refers to more arguments than args holds. For
            // example, "id={0}" with "7" gives "id=7".
            string details = string.Format(format, args);
            // Produces "Exception in Void Save() - msg", then a newline, then the details.
            string text = string.Format("Exception in {0} - {1} {2} {3}", method.ToString(), exc.Message, Environment.NewLine, details);
            log.Error(text, exc);
            if (Debugger.IsAttached && !DisableDebugBreak)
            {
                Debugger.Log(1, "Exception", text);
                Debugger.Break();
            }
        }
        /// <summary>
        /// Process-wide static switches with no locking. Setting the current value returns early.
        /// </summary>
        public static bool EnableTracing
        {
            get
            {
                return Logger.enableTracing;
            }
            set
            {
                if (Logger.enableTracing == value)
                {
                    return;
                }
                Logger.enableTracing = value;
            }
        }
        public static bool EnableMemoryTracking
        {
            get
            {
                return Logger.enableMemoryTracking;
            }
            set
            {
                if (Logger.enableMemoryTracking == value)
                {
                    return;
                }
                Logger.enableMemoryTracking = value;
            }
        }
        public static bool DisableDebugBreak
        {
            get
            {
                return Logger.disableDebugBreak;
            }
            set
            {
                if (Logger.disableDebugBreak == value)
                {
                    return;
                }
                Logger.disableDebugBreak = value;
            }
        }

        /// <summary>
        /// Writes nothing unless EnableTracing is set. The entry is written at Debug level, so
        /// log4net level filtering applies as well.
        /// </summary>
        public static void Entering(ILog log, MethodBase method)
        {
            if (EnableTracing)
            {
                if (EnableMemoryTracking)
                {
                    // With false, no collection is forced, so the figure includes garbage not yet
                    // collected. It is comparable between calls only roughly.
                    long totalMemory = GC.GetTotalMemory(false);
                    log.Debug(string.Format("Entering {0} - Allocated {1}", method.ToString(), totalMemory));
                }
                else
                {
                    log.Debug(string.Format("Entering {0}", method.ToString()));
                }
            }
        }
        public static void Leaving(ILog log, MethodBase method)
        {
            if (EnableTracing)
            {
                if (EnableMemoryTracking)
                {
                    long totalMemory = GC.GetTotalMemory(false);
                    log.Debug(string.Format("Leaving {0} - Allocated {1}", method.ToString(), totalMemory));
                }
                else
                {
                    log.Debug(string.Format("Leaving {0}", method.ToString()));
                }
            }
        }
    }
}
