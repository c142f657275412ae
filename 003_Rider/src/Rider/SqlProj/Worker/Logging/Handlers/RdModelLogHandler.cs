/*
 * Forwards FATAL and ERROR log messages to the frontend model's Error call and ignores every other
 * level.
 */
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.Internal;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Rd;

namespace Rider.Sqlproj.Worker.Logging.Handlers
{
    internal class RdModelLogHandler : ILogHandler
    {
        private readonly RdModel<SqlProjWorkerToFrontendModel> _rdModel;

        public RdModelLogHandler(RdModel<SqlProjWorkerToFrontendModel> frontend)
        {
            _rdModel = frontend;
        }
        
        public void Handle(LeveledMessage message)
        {
            switch (message.Level)
            {
                case LoggingLevel.FATAL:
                case LoggingLevel.ERROR:
                    SendException(message);
                    break;
            }
        }

        private void SendException(LeveledMessage message)
        {
            // The call goes through InvokeOrQueue, so it runs on the protocol scheduler within the
            // model's lifetime and is dropped if the model has no protocol.
            _rdModel.InvokeOrQueue(() => { _rdModel.Model.Error(message.FormattedMessage); });
        }
    }
}
