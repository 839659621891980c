/*
 * Each test builds its own log4net repository from XML with one EventAppender at level ALL and
 * records every event that EventAppender.Instance hands out. Dispose turns Logger's switches off
 * and shuts the repository down. The tests cover delivery to several subscribers, the messages
 * Logger.LogException builds, a format with too few arguments, and when Entering and Leaving log.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Cybelio.Common.Logging;
using log4net;
using log4net.Config;
using log4net.Core;
using log4net.Repository;
using Xunit;

namespace Cybelio.Common.Tests
{
    /// <summary>
    /// Logger's switches and EventAppender.Instance are process-wide, so every test that touches
    /// them is in this one class and runs alone.
    /// </summary>
    public class LoggingTests : IDisposable
    {
        /// <summary>
        /// Level ALL lets Debug events through, which the tracing test depends on.
        /// </summary>
        const string Configuration =
            "<log4net>" +
            "<appender name='Events' type='Cybelio.Common.Logging.EventAppender, Cybelio.Common' />" +
            "<root><level value='ALL' /><appender-ref ref='Events' /></root>" +
            "</log4net>";

        ILoggerRepository repository;
        ILog log;
        List<LoggingEvent> logged = new List<LoggingEvent>();
        /// <summary>
        /// Set in a field initializer, so it holds this class's constructor; it is used only for
        /// its text in the expected messages.
        /// </summary>
        MethodBase method = MethodBase.GetCurrentMethod();

        public LoggingTests()
        {
            // A fresh Guid name gives each test instance a repository of its own.
            repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
            XmlDocument document = new XmlDocument();
            document.LoadXml(Configuration);
            XmlConfigurator.Configure(repository, document.DocumentElement);
            // Subscribes after configuration, because configuring constructs the appender that
            // Instance then refers to.
            EventAppender.Instance.MessageLoggedEvent += (sender, e) => logged.Add(e.LoggingEvent);
            log = LogManager.GetLogger(repository.Name, "Test");
        }

        public void Dispose()
        {
            // Both switches are reset so the next test starts with tracing and memory tracking
            // off.
            Logger.EnableTracing = false;
            Logger.EnableMemoryTracking = false;
            repository.Shutdown();
        }

        [Fact]
        public void EventAppenderHandsEveryEventToEachSubscriber()
        {
            EventAppender configured = (EventAppender)Assert.Single(repository.GetAppenders());
            Assert.Same(configured, EventAppender.Instance);
            List<string> second = new List<string>();
            configured.MessageLoggedEvent += (sender, e) => second.Add(e.LoggingEvent.RenderedMessage);

            log.Debug("d");
            log.Info("i");
            log.Warn("w");
            log.Error("e");
            log.Fatal("f");

            Assert.Equal(new[] { Level.Debug, Level.Info, Level.Warn, Level.Error, Level.Fatal }, logged.ConvertAll(e => e.Level));
            Assert.Equal(new[] { "d", "i", "w", "e", "f" }, second);
            // Instance follows the most recently constructed appender, so building a new one
            // replaces the configured one.
            EventAppender constructed = new EventAppender();
            Assert.Same(constructed, EventAppender.Instance);
        }

        [Fact]
        public void LogExceptionLogsErrorWithMethodMessageAndDetails()
        {
            InvalidOperationException exception = new InvalidOperationException("boom");

            Logger.LogException(log, exception, method);
            Logger.LogException(log, exception, method, "id={0}", "7");

            Assert.All(logged, e => Assert.Equal(Level.Error, e.Level));
            Assert.All(logged, e => Assert.Same(exception, e.ExceptionObject));
            Assert.Equal("Exception in " + method + " - boom", logged[0].RenderedMessage);
            // With extra arguments the formatted text follows the base message after a space, a
            // newline and a space: id={0} with 7 gives id=7.
            Assert.Equal("Exception in " + method + " - boom " + Environment.NewLine + " id=7", logged[1].RenderedMessage);
        }

        [Fact]
        public void LogExceptionWithTooFewArgumentsThrows()
        {
            // The format asks for two arguments but gets one, and the FormatException reaches the
            // caller.
            Assert.Throws<FormatException>(() => Logger.LogException(log, new Exception("boom"), method, "{0} {1}", "only"));
        }

        [Fact]
        public void TracingLogsAtDebugOnlyWhileEnabled()
        {
            Logger.EnableMemoryTracking = true;
            Logger.Entering(log, method);
            Logger.EnableMemoryTracking = false;
            Logger.Leaving(log, method);
            // Memory tracking alone, with tracing off, produces no events.
            Assert.Empty(logged);

            Logger.EnableTracing = true;
            Logger.Entering(log, method);
            Logger.Leaving(log, method);
            Logger.EnableMemoryTracking = true;
            Logger.Entering(log, method);
            // Four events in all: plain Entering and Leaving, then the same two with " -
            // Allocated" and a number appended.
            Logger.Leaving(log, method);

            Assert.All(logged, e => Assert.Equal(Level.Debug, e.Level));
            Assert.Equal("Entering " + method, logged[0].RenderedMessage);
            Assert.Equal("Leaving " + method, logged[1].RenderedMessage);
            Assert.Matches("^" + Regex.Escape("Entering " + method) + @" - Allocated \d+$", logged[2].RenderedMessage);
            Assert.Matches("^" + Regex.Escape("Leaving " + method) + @" - Allocated \d+$", logged[3].RenderedMessage);
            Assert.Equal(4, logged.Count);
        }
    }
}
