using System;
using log4net.Core;


namespace Cybelio.Common.Logging
{
    /// <summary>
    /// Carries the LoggingEvent given to EventAppender.Append, already fixed with the appender's
    /// Fix flags.
    /// </summary>
    public class MessageLoggedEventArgs : EventArgs
    {
        LoggingEvent m_loggingEvent;

        public MessageLoggedEventArgs(LoggingEvent loggingEvent)
        {
            m_loggingEvent = loggingEvent;
        }
        public LoggingEvent LoggingEvent
        {
            get { return m_loggingEvent; }
        }
    }
}
