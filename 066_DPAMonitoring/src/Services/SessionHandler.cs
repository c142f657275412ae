/*
 * Connects one monitoring session's control and CLR event streams to its protocol session model,
 * and reports when the session has ended. Every subscription is scoped to a child session
 * lifetime. A header with a zero error code sets the pid and marks the session attached. A
 * non-zero error code sets a stop reason and marks the session finished. The end-of-events signal
 * detaches the session, terminates that lifetime so all handlers unsubscribe, and raises Finished.
 * GC, counter, metric and exception handlers are subscribed under the same lifetime.
 */
using System;
using DPA.Monitoring.Counters;
using DPA.Monitoring.Services.EventHandlers;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using DPA.Core.ControllerScope;
using DPA.Core.Session;

namespace DPA.Monitoring.Services
{
    public class SessionHandler
    {
        /// <summary>
        /// Not scoped to the session lifetime, so it can still be set to true after that lifetime
        /// has been terminated.
        /// </summary>
        private readonly ViewableProperty<bool> myFinished = new ViewableProperty<bool>();
        public IReadonlyProperty<bool> Finished => myFinished;

        public SessionHandler(Lifetime lifetime, MediatorSessionId sessionId, ProtocolDotNetSession session, CounterProtocolSessionSettings settings,
                              IClrEvents clrEvents, IControlEvents controlEvents
            )
        {
            var logger = Logger.GetLogger<SessionHandler>().GetSublogger($"MonitoringSession_{sessionId}");
            logger.Verbose(nameof(SessionHandler));

            // A child of the outer lifetime. It ends when the outer one does, or earlier when
            // events finish.
            var sessionLifetimeDefinition = Lifetime.Define(lifetime, "MonitoringSession");
            var sessionLifetime = sessionLifetimeDefinition.Lifetime;

            // Only the first header is handled.
            controlEvents.Header.AdviseOnce(sessionLifetime, header =>
            {
                if (header.ErrorCode == 0)
                {
                    logger.Verbose($"Header received pid: {(header.ProcessId)}");
                    session.Pid.Value = header.ProcessId;
                    session.IsAttached.Value = true;
                }
                else
                {
                    logger.Verbose($"Header received error: {(header.ErrorCode)}");
                    // A failed header is reported with the SessionStopRequested reason rather than
                    // a dedicated error reason.
                    session.StopReason.Value = CollectorSessionStopReason.SessionStopRequested;
                    myFinished.Value = true;
                }
            });
            controlEvents.StopReason.AdviseOnce(sessionLifetime, reason =>
            {
                logger.Verbose($"StopReason reason: {(reason)}");
                // Translates the collector's stop reason into the model's enum. Any other value
                // throws inside the handler.
                session.StopReason.Value = reason switch
                {
                    Core.DataCollector.CollectorSessionStopReason.SessionStopRequested => CollectorSessionStopReason.SessionStopRequested,
                    Core.DataCollector.CollectorSessionStopReason.IpcProblem => CollectorSessionStopReason.IpcProblem,
                    _ => throw new ArgumentOutOfRangeException(nameof(reason), reason, null)
                };
            });
            clrEvents.EventsFinished.Advise(sessionLifetime, _ =>
            {
                logger.Verbose($"EventsFinished received");
                session.IsAttached.Value = false;
                // Terminating first removes every subscription made under the session lifetime,
                // including all four event handlers. Finished is set afterwards.
                sessionLifetimeDefinition.Terminate();
                myFinished.Value = true;
            });

            // A single configuration built from the snapshot is shared by the counter handler and
            // the metric handler.
            var counterProducerConfiguration = new CounterProducerConfiguration(settings);
            clrEvents.OnSessionStartInfo.Advise(sessionLifetime, _ =>
            {
                logger.Verbose($"OnSessionStartInfo received");
                session.IsAttached.SetValue(true);
            });
            // KeepAlive holds each handler's subscription result until the session lifetime ends.
            sessionLifetime.KeepAlive(new GcEventHandler(sessionLifetime, session).Subscribe(clrEvents));
            sessionLifetime.KeepAlive(new CounterEventHandler(sessionLifetime, session.OnCounter, counterProducerConfiguration).Subscribe(clrEvents));
            sessionLifetime.KeepAlive(new MetricEventHandler(sessionLifetime, session.OnCounter, counterProducerConfiguration).Subscribe(clrEvents));
            sessionLifetime.KeepAlive(new ExceptionEventHandler(sessionLifetime, session).Subscribe(clrEvents));
        }
    }
}
