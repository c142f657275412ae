using System;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.Startup;
using ILogEventListener = JetBrains.Util.ILogEventListener;

namespace Rider.SqlProj.Worker.Logging
{
  [UsedImplicitly]
  class ExceptionsToFrontendSender : IWorkerInitializedListener
  {
    public void WorkerInitialized(RdModels rdModels)
    {
      // Only ERROR and above reach this listener, and it lives as long as the frontend connection.
      Logger.AttachRootListener(rdModels.Frontend.Lifetime, new LogExceptionsListener(rdModels.Frontend), LoggingLevel.ERROR);
    }
  }

  class LogExceptionsListener : ILogEventListener
  {
    private readonly RdModel<SqlProjWorkerToFrontendModel> myFrontend;

    public LogExceptionsListener(RdModel<SqlProjWorkerToFrontendModel> frontend)
    {
      myFrontend = frontend;
    }

    public void OnLogEvent(LogEvent logEvent)
    {
      // This exception is thrown while deleting documents from PSI cache.
      if (logEvent.Exception is { } ex && ex.IsOperationCanceled())
        return;

      // Re-checked here because the listener itself does not rely on the level it was attached
      // with.
      if (logEvent.Level is LoggingLevel.FATAL or LoggingLevel.ERROR)
      {
        SendException(logEvent);
      }
    }

    private void SendException(LogEvent logEvent)
    {
      // Sorry for formatting, fixes MelbeTra internal implementation warnings
      myFrontend.InvokeOrQueueIfAlive(() =>
      {
        // Sometimes we get exceptions outside of backend requests.
        // We need to let user know about them as they could break everything
        myFrontend.Model.Error(logEvent.FullMessage);
      });
    }
  }
}
