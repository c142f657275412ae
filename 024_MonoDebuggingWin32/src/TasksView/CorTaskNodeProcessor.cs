/*
 * Cor debugger specialization of the task node processor used by the tasks view. It overrides two
 * hooks of the base class: deadlock detection, delegated to CorDeadLockFinder, and delegate
 * presentation, delegated to CorMethodSignaturePresenter when the lightweight metadata wraps a
 * full metadata method. The remaining constructor arguments go to the base class unchanged.
 */
using Debugger.Common;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.TasksView.Processors;
using Mono.Debugging.Client.TasksView.Tasks;
using Mono.Debugging.Filtering;
using Mono.Debugging.MetadataLite;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Win32.CallStacks.Async;
using Mono.Debugging.Win32.CallStacks.Presenting;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;
using Mono.Debugging.Win32.Values;
using Mono.Debugging.Win32.Values.TasksView;
using JetMetadataMethod = JetBrains.Metadata.Reader.API.IMetadataMethod;

namespace Mono.Debugging.Win32.TasksView
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorTaskNodeProcessor : TaskNodeProcessor<ICorValue, ICorDebugModule, ICorThread, ICorFrame>
  {
    [NotNull]
    private readonly CorDeadLockFinder myDeadLockFinder;
    [NotNull]
    private readonly CorMethodSignaturePresenter myFramePresenter;

    public CorTaskNodeProcessor(
      [NotNull] TaskIdManager<ICorValue> taskIdManager,
      [NotNull] CorAsyncMethodInfoProvider asyncMethodInfoProvider,
      [NotNull] IFramesFilterer framesFilterer,
      [NotNull] CorThreadsManager threadsManager,
      [NotNull] CorDeadLockFinder deadLockFinder,
      [NotNull] CorMethodSignaturePresenter framePresenter,
      [NotNull] CorDebuggerSession session) : base(session, framesFilterer, threadsManager, taskIdManager, asyncMethodInfoProvider)
    {
      myDeadLockFinder = deadLockFinder;
      myFramePresenter = framePresenter;
    }

   /// <summary>
   /// A thread counts as deadlocked when the finder reports at least one entry blocking it; an
   /// empty result means not deadlocked.
   /// </summary>
   protected override bool IsDeadLocked(Mono.Debugging.Client.Threads.IThread thread) => !myDeadLockFinder.GetBlockedBy(thread).IsEmpty();

    /// <summary>
    /// Only a lightweight method backed by a full metadata method goes to the frame presenter,
    /// printed with the actual symbols source; any other method, including a null one, falls back
    /// to the base presentation.
    /// </summary>
    protected override MethodSignaturePresentation PresentDelegate(IMetadataMethodLite metadataMethodLite)
    {
      if ((metadataMethodLite as JetMetadataMethodLite)?.Method is JetMetadataMethod jetMethod )
      {
        FramePrintOptions printOptions = new FramePrintOptions { SymbolsSourceType = SymbolsSourceType.Actual };
        return myFramePresenter.CreatePresentation(jetMethod, printOptions);
      }

      return base.PresentDelegate(metadataMethodLite);
    }
  }
}
