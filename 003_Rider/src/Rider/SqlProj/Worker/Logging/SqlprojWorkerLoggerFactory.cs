/*
 * Supplies loggers that all share the factory's single enabled level and its single set of
 * handlers. Each logger checks the level, formats the message with Log.DefaultFormat and passes
 * the result to every handler added through AddHandler. Because of this, changing EnabledLevel at
 * run time also affects loggers already handed out.
 */
using System;
using System.Threading;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.Internal;
using Rider.Sqlproj.Worker.Logging.Handlers;

namespace Rider.Sqlproj.Worker.Logging
{
    internal class SqlprojWorkerLoggerFactory : ILogFactory
    {
        private sealed class SqlProjWorkerLogger : ILog
        {
            private readonly SqlprojWorkerLoggerFactory _factory;

            public SqlProjWorkerLogger(SqlprojWorkerLoggerFactory factory, string category)
            {
                _factory = factory;
                Category = category;
            }

            public string Category { get; }

            /// <summary>
            /// A level passes when it is at or below the enabled one in LoggingLevel order, so at
            /// INFO, ERROR and WARN pass while VERBOSE and TRACE are dropped.
            /// </summary>
            public bool IsEnabled(LoggingLevel level) => _factory.EnabledLevel >= level;

            public void Log(LoggingLevel level, string message, Exception exception = null)
            {
                if (!IsEnabled(level)) return;
                
                // Formatting and handler calls run inside LogLog.Catch rather than directly in the
                // caller's code path.
                LogLog.Catch(() =>
                {
                    var finalMessage = Format(level, message, exception);
                    // Handlers stays null until a handler is added, and until then messages are
                    // dropped.
                    _factory.Handlers?.Invoke(new LeveledMessage(level, finalMessage));
                });
            }

            private string Format(LoggingLevel level, string message, Exception exception) 
                => global::JetBrains.Diagnostics.Log.DefaultFormat(DateTime.Now, level, Category, Thread.CurrentThread, message, exception);
        }
        
        /// <summary>
        /// The field is volatile so a level set on one thread, such as by the trace-categories
        /// listener, is seen by loggers on other threads.
        /// </summary>
        private volatile LoggingLevel _enabledLevel;

        public SqlprojWorkerLoggerFactory(LoggingLevel loggingLevel)
        {
            _enabledLevel = loggingLevel;
        }

        public event Action<LeveledMessage> Handlers;

        public LoggingLevel EnabledLevel
        {
            get => _enabledLevel;
            set => _enabledLevel = value;
        }

        public void AddHandler(ILogHandler handler)
        {
            Handlers += handler.Handle;
        }

        public ILog GetLog(string category) => new SqlProjWorkerLogger(this, category);
    }
}
