/*
 * Connects backend logging to the protocol root. Every log event is observed, and only events that
 * carry an exception are rendered and fired on BackendException. Trace categories are kept in line
 * with EnabledLogCategories. Registered log files and file masks are added to the root's
 * collections through the shell locks' ExecuteOrQueue.
 */
using System;
using DPA.Core.Util;
using JetBrains.Annotations;
using JetBrains.Application.Logging.Scenarios;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.ShellScope
{
  [UsedImplicitly]
  public class BackendLogsCollector : ILogsCollector, ILogEventListener
  {
    [NotNull] private readonly IDpaProtocolRoot myRoot;
    private readonly IShellLocks myLocks;
    private static readonly ILogger ourLogger = Logger.GetLogger<BackendLogsCollector>();

    public BackendLogsCollector([NotNull] IDpaProtocolRoot root, IShellLocks locks, Lifetime lifetime)
    {
      myRoot = root ?? throw new ArgumentNullException(nameof(root));
      myLocks = locks;

      // The collector is registered as a listener for the given lifetime.
      LogManager.Instance.AddOmnipresentLogger(lifetime, this);

      // Each new category set is enabled under lt, which View ends when the set changes again.
      myRoot.EnabledLogCategories.View(lifetime, (lt, categories) =>
      {
        ourLogger.Verbose($"{nameof(IDpaProtocolRoot.EnabledLogCategories)}: {string.Join(", ", categories)}" );
        LogTraceCategoriesUtil.EnableTraceCategories(lt, categories);
      });
    }

    public void RegisterLogFile(FileSystemPath file)
    {
      // The add either runs now or is queued by the shell locks, so callers on any thread go
      // through the same path.
      myLocks.ExecuteOrQueue(
        "RegisterLogFile",
        () =>
        {
          myRoot.LogFiles.Add(file);
        });
    }

    public void RegisterLogFilesByMask(FilesByMask filesByMask)
    {
      myLocks.ExecuteOrQueue(
        "RegisterLogFile",
        () =>
        {
          myRoot.LogFilesByMask.Add(filesByMask);
        });
    }

    public void OnLogEvent(LogEvent logEvent)
    {
      // Events without an exception are ignored; only exceptions reach the frontend, as rendered
      // text.
      if (logEvent.Exception != null)
      {
        myRoot.BackendException.Fire(ExceptionRenderer.RenderException(logEvent.Exception));
      }
    }
  }
}
