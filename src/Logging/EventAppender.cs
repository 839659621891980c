using System;
using System.Collections.Generic;
using log4net.Appender;
using log4net.Core;
using System.Threading;


namespace Cybelio.Common.Logging
{
    public delegate void MessageLoggedEventHandler(object sender, MessageLoggedEventArgs e);

    /// <summary>
    /// log4net appender that passes each logged event to MessageLoggedEvent subscribers
    /// synchronously, on the logging thread.
    /// </summary>
    public class EventAppender : AppenderSkeleton
    {
        static EventAppender m_instance;
        MessageLoggedEventHandler messageLogged;


        public static EventAppender Instance
        {
            get
            {
                // Null until log4net or code constructs an appender. After that it is the most
                // recently constructed one.
                return m_instance;
            }
        }

        #region Events
        public event MessageLoggedEventHandler MessageLoggedEvent
        {
            add
            {
                MessageLoggedEventHandler handler;
                MessageLoggedEventHandler curValue = messageLogged;
                // Same lock-free subscribe loop as Base.PropertyChanged.
                do
                {
                    handler = curValue;
                    MessageLoggedEventHandler newValue = (MessageLoggedEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref messageLogged, newValue, handler);
                } while (curValue != handler);
            }
            remove
            {
                MessageLoggedEventHandler handler;
                MessageLoggedEventHandler curValue = messageLogged;
                do
                {
                    handler = curValue;
                    MessageLoggedEventHandler newValue = (MessageLoggedEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref messageLogged, newValue, handler);
                } while (curValue != handler);
            }
        }
        #endregion

        public EventAppender()
        {
            m_instance = this;
        }

        /// <summary>
        /// All by default, so volatile event data is captured before handlers see the event.
        /// </summary>
        FixFlags m_fixFlags = FixFlags.All;

        public virtual FixFlags Fix
        {
            get { return m_fixFlags; }
            set { m_fixFlags = value; }
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            loggingEvent.Fix = Fix;
            // The handler is copied to a local first, so an unsubscribe on another thread cannot
            // make it null between the check and the call.
            MessageLoggedEventHandler messageLoggedHandler = messageLogged;
            if (messageLoggedHandler != null)
            {
                messageLoggedHandler(this, new MessageLoggedEventArgs(loggingEvent));
            }
        }
    }
}
