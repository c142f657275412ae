/*
 * Watches one .NET session's control and CLR event streams, writes verbose log lines tagged with
 * the session id, and exposes a Finished flag.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector;
using DPA.Core.DataCollector.Dal;
using DPA.Core.Session;

namespace DPA.Monitoring.Services
{
    public class NetSessionControlHandler
    {
        readonly ViewableProperty<bool> myFinished;
        public IReadonlyProperty<bool> Finished => myFinished;

        public NetSessionControlHandler(MediatorSessionId sessionId,
            JetBrains.Rider.Model.ProtocolSession session,
            IClrEvents clrEvents, IControlEvents controlEvents, Lifetime lifetime)
        {
            myFinished = new ViewableProperty<bool>();
            var logger = JetBrains.Util.Logging.Logger.GetLogger<NetSessionControlHandler>()
                           .GetSublogger($"MonitoringSession_{sessionId}");
            logger.Verbose($"NetSessionControlHandler");
            // SessionStarted and StopReason are logged only for their first value within the
            // lifetime.
            controlEvents.SessionStarted.AdviseOnce(lifetime, sessionStarted =>
            {
                logger.Verbose($"SessionStarted received pid: {sessionStarted}");
            });
            controlEvents.StopReason.AdviseOnce(lifetime, (reason) =>
            {
                logger.Verbose($"StopReason reason: {reason}");
            });

            // Finished turns true on the first EventsFinished signal and nothing here resets it;
            // later signals only log again.
            clrEvents.EventsFinished.Advise(lifetime, _ =>
            {
                logger.Verbose($"EventsFinished received");
                myFinished.Value = true;
            });
        }
    }
}
