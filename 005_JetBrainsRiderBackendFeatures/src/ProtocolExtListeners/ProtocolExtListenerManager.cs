using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Catalogs;
using JetBrains.Application.Catalogs.Filtering;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Extension;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading.Tasks;
using JetBrains.Util.dataStructures.Sources;

namespace JetBrains.Rider.Backend.Features.ProtocolExtListeners
{
  /// <summary>
  /// Routes protocol ext creation events to the listeners discovered from the shell <see cref="PartCatalog"/>
  /// via the <see cref="RootProtocolExtListenerAttribute"/> / <see cref="SolutionProtocolExtListenerAttribute"/>
  /// custom attributes. The ext's location is mapped to the registered listeners at that location.
  /// Solution-level exts are accumulated until their solution starts delivering messages and are ignored
  /// for a while after it stops. Queued work runs on an exclusive scheduler; manager state is guarded by
  /// <c>myLock</c> because ext creation runs concurrently with solution lifecycle events.
  /// </summary>
  public sealed partial class ProtocolExtListenerManager
  {
    private static readonly StringSource ourRootInterfaceName = ((StringSource)typeof(IRootProtocolExtListener<>).FullName).GetTypeNameWithoutGenericArgs();
    private static readonly StringSource ourSolutionInterfaceName = ((StringSource)typeof(ISolutionProtocolExtListener<>).FullName).GetTypeNameWithoutGenericArgs();

    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly Protocol myProtocol;
    private readonly IComponentContainer myShellContainer;
    private readonly IScheduler myDispatcherScheduler;

    [CanBeNull]
    private readonly ShellRdDispatcher myDispatcher;

    private readonly Lazy<Dictionary<string, List<Candidate>>> myCandidates;
    private readonly object myLock = new object();

    private readonly Dictionary<string, SolutionEntry> mySolutions = new Dictionary<string, SolutionEntry>();

    // Messages delivered before their solution starts, kept so they can flush later.
    private readonly Dictionary<string, List<ExtCreationInfoEx>> myAccumulatedMessages = new Dictionary<string, List<ExtCreationInfoEx>>();

    // Solutions already closed: their messages are ignored rather than accumulated forever.
    private readonly HashSet<string> myRecentlyClosedSolutions = new HashSet<string>();

    private readonly HashSet<string> myReportedErrors = new HashSet<string>();

    public ProtocolExtListenerManager(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] Protocol protocol,
                                       [CanBeNull] ShellRdDispatcher dispatcher,
                                       [NotNull] IComponentContainer shellContainer,
                                       [NotNull] PartCatalog catalog)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myProtocol = protocol;
      myShellContainer = shellContainer;
      myDispatcher = dispatcher; // null when no dispatcher is available

      // The exclusive side of the pair runs at most one queued action at a time, so dispatched
      // HandleMessage calls never overlap each other.
      var taskScheduler = new ConcurrentExclusiveSchedulerPair(TaskScheduler.Default);
      myDispatcherScheduler = taskScheduler.ExclusiveScheduler.AsIScheduler();

      myCandidates = new Lazy<Dictionary<string, List<Candidate>>>(() => BuildCandidateIndex(catalog));

      myProtocol.ExtCreated.Advise(lifetime, OnExtCreated);

      // Pre-warm the candidate index on the exclusive scheduler right after the manager is registered.
      Dispatch(() => { _ = myCandidates.Value; });

      // Periodically forget reported errors so recurring conditions are reported again.
      // The wait-loop terminates on lifetime cancellation, so there is no need to retain the task.
      TaskEx.NoAwait(ResetReportedErrorsPeriodicallyAsync());
    }

    /// <summary>
    /// Queues the action on the manager's exclusive scheduler (purely scheduling — safe from any thread/lock).
    /// </summary>
    private void Dispatch([NotNull] Action action)
    {
      myDispatcherScheduler.InvokeOrQueue(myLifetime, action);
    }

    /// <summary>Returns the solution id of a solution-level ext model, or null for shell-level models.</summary>
    [CanBeNull]
    public string GetSolutionId([NotNull] Rider.Model.Solution protocolSolution)
    {
      return ProtocolExtTreeLocations.TryGetSolutionId(protocolSolution.Location);
    }

    public void StartDeliveringMessages([NotNull] string solutionId, [NotNull] ISolution solution,
                                         Lifetime solutionLifetime)
    {
      SolutionEntry entry;
      List<ExtCreationInfoEx> accumulated;

      lock (myLock)
      {
        // A second start for the same id is rejected, and the first entry and its lifetime are
        // kept.
        if (mySolutions.ContainsKey(solutionId))
        {
          myLogger.Error(
            $"Tried to start delivering protocol ext messages twice for solution '{solutionId}'");
          return;
        }

        entry = new SolutionEntry(solution, solutionLifetime);
        mySolutions[solutionId] = entry;
        // A solution reopened within the five-minute window must stop being treated as closed, or
        // its new messages would be dropped.
        myRecentlyClosedSolutions.Remove(solutionId);

        // Take the accumulated messages under the lock so they are flushed before any
        // message delivered after the solution is marked as delivering.
        myAccumulatedMessages.TryGetValue(solutionId, out accumulated);
        myAccumulatedMessages.Remove(solutionId);
      }

      myLogger.Trace($"ProtocolExtListener: started delivering for solution '{solutionId}'; " +
                     $"flushing {accumulated?.Count ?? 0} accumulated message(s)");

      if (accumulated == null)
        return;

      foreach (ExtCreationInfoEx message in accumulated)
      {
        ExtCreationInfoEx capturedMessage = message;
        myLogger.Trace($"ProtocolExtListener: delivering accumulated '{capturedMessage.Info.Name}' (isLocal={capturedMessage.IsLocal})");
        Dispatch(() => HandleMessage(capturedMessage.Info, entry, capturedMessage.IsLocal));
      }
    }

    public void StopDeliveringMessages([NotNull] string solutionId)
    {
      lock (myLock)
      {
        // Queued messages for a stopped solution are discarded, never delivered.
        myAccumulatedMessages.Remove(solutionId);
        mySolutions.Remove(solutionId);
        myRecentlyClosedSolutions.Add(solutionId);
      }

      myLogger.Trace(
        $"ProtocolExtListener: stopped delivering for solution '{solutionId}'; tombstoned");

      // The tombstone lifts only after the delay. If the manager shuts down first, DelayOrShutdown
      // returns false and the id stays in the set.
      TaskEx.NoAwait(RemoveRecentlyClosedAfterDelayAsync(solutionId));
    }

    /// <summary>
    /// Forgets a closed solution five minutes after it was closed, unless the manager shuts down first.
    /// </summary>
    private async Task RemoveRecentlyClosedAfterDelayAsync(string solutionId)
    {
      // A five-minute tombstone.
      if (!await DelayOrShutdown(TimeSpan.FromMinutes(5)))
        return;

      lock (myLock)
        myRecentlyClosedSolutions.Remove(solutionId);
    }

    /// <summary>Periodically clears the report-once key set. The loop terminates on lifetime cancellation.</summary>
    private async Task ResetReportedErrorsPeriodicallyAsync()
    {
      // Returns false once the lifetime terminates, which ends the loop.
      while (await DelayOrShutdown(TimeSpan.FromMinutes(10)))
      {
        lock (myReportedErrors)
          myReportedErrors.Clear();
      }
    }

    /// <summary>Awaits <paramref name="delay"/>, returning false if the manager shut down meanwhile.</summary>
    private async Task<bool> DelayOrShutdown(TimeSpan delay)
    {
      try
      {
        // Cancellation of the lifetime surfaces as an OperationCanceledException, which is turned
        // into false below.
        await Task.Delay(delay, myLifetime);
        return true;
      }
      catch (Exception e) when (e.IsOperationCanceled())
      {
        return false;
      }
    }

    #region Ext created -> route to listeners

    private void OnExtCreated(ExtCreationInfoEx infoEx)
    {
      var info = infoEx.Info;
      bool isLocal = infoEx.IsLocal;

      string location = ProtocolExtTreeLocations.ToLocation(info.Name);
      // This check forces the lazy candidate index, which may build it on the calling thread if
      // the pre-warm has not run yet. Exts at locations with no listener are never queued or
      // accumulated.
      if (!myCandidates.Value.ContainsKey(location))
      {
        myLogger.Trace($"ProtocolExtListener: no listener at location '{location}' (rName '{info.Name}', isLocal={isLocal}); ignoring");
        return;
      }

      string solutionId = ProtocolExtTreeLocations.TryGetSolutionId(info.Name);
      myLogger.Trace($"ProtocolExtListener: ext created at '{location}' (rName '{info.Name}', isLocal={isLocal}, solutionId={solutionId ?? "<shell>"})");

      // Stays null for shell-level exts, and listeners receive no solution entry for them.
      SolutionEntry? entry = null;
      if (solutionId != null)
      {
        bool acceptedByLocalFirstPath = false;

        // One lock section for all three outcomes: deliver now, drop, or accumulate.
        lock (myLock)
        {
          if (mySolutions.TryGetValue(solutionId, out var existing))
          {
            entry = existing;
            // Falls through to dispatch outside the lock.
          }
          else if (myRecentlyClosedSolutions.Contains(solutionId))
          {
            myLogger.Trace($"ProtocolExtListener: ext '{info.Name}' belongs to recently-closed solution '{solutionId}'; ignoring");
            return;
          }
          else
          {
            // A solution that has neither started nor recently closed gets its messages queued in
            // arrival order. StartDeliveringMessages later flushes them in that same order.
            if (!myAccumulatedMessages.TryGetValue(solutionId, out List<ExtCreationInfoEx> list))
              myAccumulatedMessages[solutionId] = list = new List<ExtCreationInfoEx>();
            list.Add(infoEx);
            // A local ext seen before its solution is ready is still queued, but it is also
            // reported as an error after the lock is released.
            acceptedByLocalFirstPath = isLocal;
          }
        }

        if (!entry.HasValue)
        {
          if (acceptedByLocalFirstPath)
            myLogger.Error($"Solution ext model '{info.Name}' was instantiated locally before its solution started delivering messages; it must not be created during container composition");
          else
            myLogger.Trace($"ProtocolExtListener: solution '{solutionId}' not ready; accumulated '{info.Name}' for later delivery");
          return;
        }
      }

      // Local exts run on the calling thread, so listeners have seen the model by the time
      // creation returns. Remote exts are queued on the exclusive scheduler and run one at a time.
      if (isLocal)
      {
        // A backend-owned ext reaches listeners synchronously.
        myLogger.Trace($"ProtocolExtListener: dispatching local ext '{info.Name}' synchronously");
        HandleMessage(info, entry, isLocal: true);
      }
      else
      {
        myLogger.Trace($"ProtocolExtListener: scheduling remote ext '{info.Name}' materialization on the dispatcher");
        Dispatch(() => HandleMessage(info, entry, isLocal: false));
      }
    }

    /// <summary>
    /// Routes a (local or remote) ext message to the registered listeners at its location.
    /// Nested remote exts are materialized through <see cref="RdBindableBase.GetOrCreateExtension{T}"/>.
    /// </summary>
    private void HandleMessage(ExtCreationInfo info, SolutionEntry? entry, bool isLocal)
    {
      string location = ProtocolExtTreeLocations.ToLocation(info.Name);
      if (!myCandidates.Value.TryGetValue(location, out List<Candidate> candidates) || candidates.Count == 0)
      {
        myLogger.Trace($"ProtocolExtListener: no candidates at '{location}' on handle; nothing to do");
        return;
      }

      RunWithBindingAllowed(() => HandleMessageCore(info, entry, isLocal, location, candidates));
    }

    private void HandleMessageCore(ExtCreationInfo info, SolutionEntry? entry, bool isLocal,
                                    string location, List<Candidate> candidates)
    {
      if (isLocal)
      {
        var localExt = info.Ext;
        if (localExt == null)
        {
          myLogger.Error($"Local creation of protocol ext '{info.Name}' has no bound instance");
          return;
        }

        myLogger.Trace($"ProtocolExtListener: dispatching '{info.Name}' to {candidates.Count} listener(s) at '{location}'");
        DispatchToListeners(candidates, localExt, entry);
        return;
      }

      // Remote ext. When info.Id names a parent entity, the ext is materialized under that parent.
      RdBindableBase parentForNested = null;
      // A non-nil id means the ext is nested under an existing entity. A nil id, or no id at all,
      // means a root model that is resolved from the shell container.
      if (info.Id is RdId parentId && !parentId.IsNil)
      {
        if (!myProtocol.RdEntitiesRegistrar.TryGetEntity(parentId, out IRdDynamic parentDyn))
        {
          // Failures are keyed by location, so a repeating failure is logged at most once per
          // ten-minute reset period.
          LogOnce("parent-missing:" + location, $"Failed to get parent for protocol ext location '{info.Name}'");
          return;
        }
        parentForNested = parentDyn as RdBindableBase;
        if (parentForNested == null)
        {
          LogOnce("parent-type:" + location, $"Parent of protocol ext '{info.Name}' is not an RdBindableBase but '{parentDyn?.GetType().Name}'");
          return;
        }
      }

      // Only the first candidate whose types resolve materializes the model. All candidates at a
      // location share one model name, because AddCandidate enforces that.
      var candidate = GetFirstAdapter(candidates);
      if (candidate == null)
      {
        myLogger.Trace($"ProtocolExtListener: no usable adapter at '{location}'; cannot materialize '{info.Name}'");
        return;
      }

      try
      {
        if (parentForNested != null)
        {
          myLogger.Trace($"ProtocolExtListener: materializing nested '{info.Name}' under parent of type '{parentForNested.GetType().Name}'");
          // Goes through GetOrCreateExtension, so materializing the same name under the same
          // parent a second time reuses the existing ext.
          candidate.CreateNested(parentForNested, info.Name.LocalName);
        }
        else
        {
          // Root model: resolved from the shell container.
          myLogger.Trace($"ProtocolExtListener: materializing root model '{candidate.ModelType.Name}' via GetComponent");
          myShellContainer.GetComponent(candidate.ModelType);
        }
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Failed to materialize remote protocol ext for location '{location}'");
      }
    }

    /// <summary>The first candidate whose listener/model types resolved at this location.</summary>
    [CanBeNull]
    private Adapter GetFirstAdapter(List<Candidate> candidates)
    {
      foreach (var candidate in candidates)
      {
        var adapter = candidate.GetOrBuildAdapter(this);
        if (adapter != null)
          return adapter;
      }
      return null;
    }

    #endregion

    // Scheduler that is active only on the given thread and does not accept queued work.
    private sealed class CurrentThreadScheduler : IScheduler
    {
      private Thread myThread;
      public CurrentThreadScheduler(Thread thread) => myThread = thread;
      public bool IsActive => Thread.CurrentThread == myThread;
      public bool OutOfOrderExecution => false;
      /// <summary>
      /// This scheduler only marks the given thread as active. Anything that tries to queue work
      /// through it throws.
      /// </summary>
      public void Queue(Action action) => throw new System.NotSupportedException("Allowance-only scheduler.");
    }

    #region Listener discovery (catalog-based replacement for reflection over the model type)

    /// <summary>
    /// Builds a map from a model location to all candidate listeners at that location. Listener types
    /// are enumerated from the shell part catalog via the listener attributes.
    /// </summary>
    private Dictionary<string, List<Candidate>> BuildCandidateIndex(PartCatalog catalog)
    {
      var result = new Dictionary<string, List<Candidate>>();
      // The key is the type name plus the level, so one type carrying both attributes is
      // registered once as a root listener and once as a solution listener.
      var seen = new HashSet<(string, bool)>();

      // Root listeners are added before solution listeners. At a shared location, the first
      // registered model name decides which later candidates are rejected.
      foreach (var pcType in catalog.GetPartsWithAttribute<RootProtocolExtListenerAttribute>())
        AddCandidate(result, seen, pcType, isSolutionLevel: false);

      foreach (var pcType in catalog.GetPartsWithAttribute<SolutionProtocolExtListenerAttribute>())
        AddCandidate(result, seen, pcType, isSolutionLevel: true);

      myLogger.Trace($"ProtocolExtListener: discovered {result.Count} location(s) from the part catalog (no types bound)");

      return result;
    }

    private void AddCandidate(Dictionary<string, List<Candidate>> result, HashSet<(string, bool)> seen,
                               PartCatalogType pcType, bool isSolutionLevel)
    {
      string typeName = pcType.AssemblyQualifiedName.ToRuntimeString();
      if (!seen.Add((typeName, isSolutionLevel)))
      {
        myLogger.Trace($"ProtocolExtListener: skipping duplicate candidate '{typeName}' (solution={isSolutionLevel})");
        return;
      }

      // Resolve the model type from catalog metadata first; bind the listener type only as a fallback.
      string modelName = TryReadModelSimpleName(pcType, isSolutionLevel) ?? BindAndReadModelSimpleName(pcType, isSolutionLevel);

      var attrType = isSolutionLevel ? typeof(SolutionProtocolExtListenerAttribute) : typeof(RootProtocolExtListenerAttribute);
      string explicitLocation = TryReadExplicitLocation(pcType, attrType);

      string location;
      // An explicit Location wins even when the model name is unresolved. Such a candidate then
      // has a null ModelName, and the mismatch check below skips it.
      if (!string.IsNullOrEmpty(explicitLocation))
      {
        location = explicitLocation;
      }
      else if (modelName == null)
      {
        string ifaceName = isSolutionLevel ? "ISolutionProtocolExtListener" : "IRootProtocolExtListener";
        myLogger.Error($"'{pcType.FullName}' has a protocol ext listener attribute but its {ifaceName}<TModel> could not be resolved");
        return;
      }
      else
      {
        // Root listeners use the bare model simple name as their location. Solution listeners get
        // it under the solutions path, as in the example in DeriveSolutionLocation.
        location = isSolutionLevel ? DeriveSolutionLocation(modelName) : modelName;
      }

      if (!result.TryGetValue(location, out List<Candidate> candidates))
        result[location] = candidates = new List<Candidate>();

      string firstModel = candidates.Count > 0 ? candidates[0].ModelName : null;
      // A candidate whose model type differs from the first one at the location is dropped and
      // logged; the earlier registration wins.
      if (firstModel != null && modelName != null && firstModel != modelName)
      {
        myLogger.Error($"Protocol ext listeners at location '{location}' declare different model types: '{firstModel}' and '{modelName}'");
        return;
      }

      candidates.Add(new Candidate(pcType, isSolutionLevel, location, modelName));
      myLogger.Trace($"ProtocolExtListener: registered listener '{pcType.FullName}' at location '{location}' (solution={isSolutionLevel}, model='{modelName ?? "<unresolved>"}')");
    }

    [CanBeNull]
    private static string TryReadExplicitLocation(PartCatalogType pcType, Type attrType)
    {
      foreach (var partAttr in pcType.GetPartAttributes(attrType))
      {
        PartCatalogAttributeArgument? arg = partAttr.TryFindArgument("Location");
        // Only the first matching attribute is consulted. A missing, null or empty Location
        // argument means the location is derived instead.
        if (arg == null || arg.Value.GetIsNullValue())
          return null;
        string loc = arg.Value.GetStringValue().ToRuntimeString();
        return string.IsNullOrEmpty(loc) ? null : loc;
      }
      return null;
    }

    /// <summary>Binds the listener type only to read its model generic argument; failure is logged, not fatal.</summary>
    [CanBeNull]
    private string BindAndReadModelSimpleName(PartCatalogType pcType, bool isSolutionLevel)
    {
      try
      {
        var listenerClass = pcType.Bind();
        // Only the first implementation of the open interface counts. A type implementing it for
        // two models reports the first one GetInterfaces returns.
        return listenerClass == null ? null : GetListenerModelType(listenerClass, isSolutionLevel ? typeof(ISolutionProtocolExtListener<>) : typeof(IRootProtocolExtListener<>))?.Name;
      }
      catch (Exception e)
      {
        myLogger.Warn(e);
        return null;
      }
    }

    /// <summary>Pre-resolved <see cref="ProtocolExtListenerManager.CreateNestedExtension{T}"/> MethodInfo (cached once at startup).</summary>
    private static readonly MethodInfo ourCreateNestedMethod = typeof(ProtocolExtListenerManager).GetMethod(
      nameof(CreateNestedExtension), BindingFlags.Static | BindingFlags.NonPublic);

    private static MethodInfo GetExtensionCreatedMethod(Type openInterfaceType, Type modelType)
    {
      return openInterfaceType.MakeGenericType(modelType).GetMethod("ExtensionCreated");
    }

    private static Func<RdBindableBase, string, RdExtBase> BuildNestedFactory(Type modelType)
    {
      var method = ourCreateNestedMethod.MakeGenericMethod(modelType);
      return (Func<RdBindableBase, string, RdExtBase>)Delegate.CreateDelegate(
        typeof(Func<RdBindableBase, string, RdExtBase>), method);
    }

    /// <summary>
    /// Materializes an ext onto <paramref name="parent"/> through
    /// <see cref="RdBindableBase.GetOrCreateExtension{T}"/>, reusing an already created ext of the same name.
    /// </summary>
    private static RdExtBase CreateNestedExtension<T>(RdBindableBase parent, string name) where T : RdExtBase
    {
      // Created through a non-public constructor when needed. The factory runs only when no ext of
      // this name exists yet on the parent.
      return parent.GetOrCreateExtension<T>(name, () => (T)Activator.CreateInstance(typeof(T), nonPublic: true));
    }

    /// <summary>Generic argument of the first implementation of the given open generic interface.</summary>
    [CanBeNull]
    private static Type GetListenerModelType(Type type, Type openGenericInterface)
    {
      foreach (var iface in type.GetInterfaces())
      {
        if (iface.IsGenericType && iface.GetGenericTypeDefinition() == openGenericInterface)
          return iface.GetGenericArguments()[0];
      }
      return null;
    }

    private static string DeriveSolutionLocation(string modelSimpleName)
    {
      // e.g. FileStructureModel -> SolutionModel.solutions.fileStructureModel
      return "SolutionModel.solutions." + LowerFirst(modelSimpleName);
    }

    /// <summary>
    /// Uses the invariant culture so that the derived location does not depend on the machine's
    /// culture settings.
    /// </summary>
    private static string LowerFirst(string s) => string.IsNullOrEmpty(s) ? s : char.ToLower(s[0], CultureInfo.InvariantCulture) + s.Substring(1);

    #endregion

    #region Per-location candidate, listener adapter, and solution entry types

    private sealed class Candidate
    {
      public readonly PartCatalogType ListenerType;
      public readonly bool IsSolutionLevel;
      public readonly string Location;

      [CanBeNull]
      public readonly string ModelName;

      private readonly object myLock;
      private Adapter myAdapter;
      private bool myBuilt;

      public Candidate(PartCatalogType listenerType, bool isSolutionLevel, string location, [CanBeNull] string modelName)
      {
        ListenerType = listenerType;
        IsSolutionLevel = isSolutionLevel;
        Location = location;
        ModelName = modelName;
        myLock = new object();
      }

      [CanBeNull]
      public Adapter GetOrBuildAdapter(ProtocolExtListenerManager manager)
      {
        lock (myLock)
        {
          // A null result is cached as well, so a candidate that failed to resolve is never
          // rebuilt.
          if (myBuilt)
            return myAdapter;
          myBuilt = true;
          myAdapter = manager.BuildAdapter(this);
          return myAdapter;
        }
      }
    }

    private sealed class Adapter
    {
      public readonly Type ListenerType;
      public readonly Type ModelType;
      public readonly bool IsSolutionLevel;
      public readonly string Location;
      public readonly MethodInfo ExtensionCreatedMethod;

      /// <summary>Creates a nested model extension under a parent.</summary>
      public readonly Func<RdBindableBase, string, RdExtBase> CreateNested;

      private ISimpleLazy<object> myListener;

      public Adapter(Type listenerType, Type modelType, bool isSolutionLevel, string location,
                     MethodInfo extensionCreatedMethod, Func<RdBindableBase, string, RdExtBase> createNested)
      {
        ListenerType = listenerType;
        ModelType = modelType;
        IsSolutionLevel = isSolutionLevel;
        Location = location;
        ExtensionCreatedMethod = extensionCreatedMethod;
        CreateNested = createNested;
      }

      [CanBeNull]
      public object GetListenerInstance(IComponentContainer shellContainer)
      {
        // Resolve the listener lazily via the shell container.
        if (myListener == null)
          myListener = (ISimpleLazy<object>)shellContainer.GetComponent(typeof(ILazy<>).MakeGenericType(ListenerType));
        return myListener.Value;
      }
    }

    private readonly struct SolutionEntry
    {
      public readonly ISolution Solution;
      public readonly Lifetime Lifetime;

      public SolutionEntry(ISolution solution, Lifetime lifetime)
      {
        Solution = solution;
        Lifetime = lifetime;
      }
    }

    #endregion

    #region Reporting

    private void LogOnce(string key, string message)
    {
      lock (myReportedErrors)
      {
        // Add returns false for a key already reported since the last reset, which suppresses the
        // message.
        if (!myReportedErrors.Add(key))
          return;
      }
      // Logging happens outside the lock so that a slow logger does not block other reporters.
      myLogger.Error(message);
    }

    #endregion
  }
}
