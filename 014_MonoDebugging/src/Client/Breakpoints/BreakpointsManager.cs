using System;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugging.Client.AppDomainsInfo;

namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>
  /// The break events the user set in a session and their bindings in the debuggee. A break event is
  /// bound when it is added (into every loaded module) and again into each module or type the runtime
  /// loads later; a line breakpoint binds where the module's symbols put the line, a method breakpoint
  /// and a catchpoint as the runtime's manager sets them. A hit of a runtime breakpoint finds its break
  /// event by the binding. The break event is forgotten when its lifetime ends.
  /// </summary>
  public abstract class BreakpointsManager<TAppDomain, TAssembly, TModule, TType> where TModule : class
  {
    private readonly object myLock = new();
    private readonly Dictionary<BreakEvent, BreakEventInfo<TModule>> myBreakEvents = new();
    private readonly IAppDomainsManager<TAppDomain, TAssembly, TModule> myAppDomainsManager;

    protected BreakpointsManager([NotNull] ILogger logger, Lifetime lifetime,
      [NotNull] IAppDomainsManager<TAppDomain, TAssembly, TModule> appDomainsManager,
      [NotNull] IDebuggerSession session, [NotNull] HeuristicPathResolver heuristicPathResolver)
    {
      Logger = logger;
      Lifetime = lifetime;
      myAppDomainsManager = appDomainsManager;
      PathResolver = heuristicPathResolver;
    }

    [NotNull] protected ILogger Logger { get; }

    protected Lifetime Lifetime { get; }

    [NotNull] protected HeuristicPathResolver PathResolver { get; }

    /// <summary>A break event was added, before it is bound.</summary>
    public event Action<BreakEvent> BreakEventAdded;

    [NotNull]
    public BreakEventInfo<TModule> Add([NotNull] BreakEvent breakEvent)
    {
      var info = new BreakEventInfo<TModule>(breakEvent);
      lock (myLock)
        myBreakEvents[breakEvent] = info;
      if (breakEvent is Breakpoint breakpoint)
        breakpoint.Lifetime.OnTermination(() => Remove(breakEvent));
      BreakEventAdded?.Invoke(breakEvent);

      using (CreateModuleResolveContext())
      {
        switch (breakEvent)
        {
          case Catchpoint catchpoint:
            info.AddResults(InsertCatchpoint(catchpoint));
            break;
          case MethodBreakpoint methodBreakpoint:
            info.AddResults(InsertMethodBreakpoint(methodBreakpoint));
            break;
          case LineBreakpoint lineBreakpoint:
            foreach (var moduleInfo in GetAllModules())
              info.AddResults(BindLineBreakpoint(lineBreakpoint, moduleInfo));
            break;
        }
      }
      return info;
    }

    public bool Remove([NotNull] BreakEvent breakEvent)
    {
      lock (myLock)
        return myBreakEvents.Remove(breakEvent);
    }

    [NotNull]
    public IReadOnlyList<BreakEventInfo<TModule>> GetBreakEvents()
    {
      lock (myLock)
        return myBreakEvents.Values.ToList();
    }

    [NotNull]
    public IEnumerable<BreakEvent> BreakEvents => GetBreakEvents().Select(x => x.BreakEvent);

    [CanBeNull]
    public BreakEventInfo<TModule> GetBreakEventInfo([NotNull] BreakEvent breakEvent)
    {
      lock (myLock)
        return myBreakEvents.TryGetValue(breakEvent, out var info) ? info : null;
    }

    /// <summary>The break event one of whose bindings set the runtime's breakpoint; null for a breakpoint of none.</summary>
    [CanBeNull]
    public BreakEvent TryGetBreakEvent([NotNull] IDebuggerBreakEvent debuggerBreakEvent) =>
      GetBreakEvents().FirstOrDefault(x => x.HasBinding(debuggerBreakEvent))?.BreakEvent;

    /// <summary>Binds the break events that pass the filter into the module, which the runtime has loaded.</summary>
    public void BindBreakEventsForModule([NotNull] TModule module, [NotNull] Func<BreakEvent, bool> filter)
    {
      var moduleInfo = FindModuleInfo(module);
      if (moduleInfo == null)
        return;
      using (CreateModuleResolveContext())
      {
        foreach (var info in GetBreakEvents().Where(x => filter(x.BreakEvent)))
        {
          switch (info.BreakEvent)
          {
            case Catchpoint catchpoint:
              info.AddResults(InsertCatchpoint(catchpoint, moduleInfo));
              break;
            case MethodBreakpoint methodBreakpoint:
              info.AddResults(InsertMethodBreakpoint(methodBreakpoint, moduleInfo));
              break;
            case LineBreakpoint lineBreakpoint:
              info.AddResults(BindLineBreakpoint(lineBreakpoint, moduleInfo));
              break;
          }
        }
      }
    }

    /// <summary>Binds the break events that pass the filter for the type, which the runtime has loaded in the module.</summary>
    public void BindBreakEventsForType([NotNull] TType type, [NotNull] TModule module, [NotNull] Func<BreakEvent, bool> filter)
    {
      var moduleInfo = FindModuleInfo(module);
      if (moduleInfo == null)
        return;
      using (CreateModuleResolveContext())
      {
        foreach (var info in GetBreakEvents().Where(x => filter(x.BreakEvent)))
        {
          switch (info.BreakEvent)
          {
            case Catchpoint catchpoint:
              info.AddResults(InsertCatchpoint(catchpoint, type, moduleInfo));
              break;
            case MethodBreakpoint methodBreakpoint:
              info.AddResults(InsertMethodBreakpoint(methodBreakpoint, moduleInfo));
              break;
            case LineBreakpoint lineBreakpoint:
              info.AddResults(BindLineBreakpoint(lineBreakpoint, moduleInfo));
              break;
          }
        }
      }
    }

    /// <summary>The module was unloaded: its bindings are forgotten, and a break event left with none is unbound.</summary>
    public void OnModuleUnloaded([NotNull] TModule module)
    {
      foreach (var info in GetBreakEvents())
        if (info.Bindings.Any(x => x.ModuleEquals(module)) && !info.RemoveBindings(module))
          BreakEventUnbounded(info);
    }

    [NotNull]
    private IEnumerable<InsertionResult<TModule>> BindLineBreakpoint([NotNull] LineBreakpoint breakpoint, [NotNull] IModuleInfo<TModule> moduleInfo)
    {
      var document = GetSymbolDocument(breakpoint.FileName, moduleInfo);
      if (document == null)
        return Enumerable.Empty<InsertionResult<TModule>>();
      var results = new List<InsertionResult<TModule>>();
      foreach (var (method, sequencePoints) in document.ResolveBestMethodAndSequencePoints(breakpoint.Line, breakpoint.Column, breakpoint.IsMultiMethodBreakpoint))
        results.AddRange(InsertBreakpoint(breakpoint, method, sequencePoints[0], moduleInfo));
      return results;
    }

    [NotNull]
    private IEnumerable<IModuleInfo<TModule>> GetAllModules() =>
      myAppDomainsManager.GetAllAppDomains().SelectMany(x => x.GetAllAssemblies()).SelectMany(x => x.GetAllModules()).ToList();

    [CanBeNull]
    private IModuleInfo<TModule> FindModuleInfo([NotNull] TModule module) => GetAllModules().FirstOrDefault(x => Equals(x.Module, module));

    /// <summary>The document of the module's symbols for the user's file; null when it has none.</summary>
    [CanBeNull]
    protected virtual IManagedSymbolDocument GetSymbolDocument([NotNull] IUserDebugPath fileName, [NotNull] IModuleInfo<TModule> moduleInfo) =>
      moduleInfo.GetDocument(fileName);

    /// <summary>The break event lost its last binding (its module was unloaded).</summary>
    protected virtual void BreakEventUnbounded([NotNull] BreakEventInfo<TModule> breakEvent)
    {
    }

    /// <summary>What the runtime holds while break events are bound; null when it needs nothing.</summary>
    [CanBeNull]
    protected virtual IModuleResolveContextCookie CreateModuleResolveContext() => null;

    protected void LogBreakpointInserted([NotNull] Breakpoint breakpoint, [CanBeNull] IManagedSequencePoint sequencePoint = null) =>
      Logger.Trace(sequencePoint == null ? $"Breakpoint {breakpoint} inserted" : $"Breakpoint {breakpoint} inserted at IL offset {sequencePoint.Offset} ({sequencePoint.StartLine}:{sequencePoint.StartColumn})");

    [NotNull] protected abstract InsertionResult<TModule>[] InsertBreakpoint([NotNull] LineBreakpoint breakpoint, [NotNull] IManagedSymbolMethod method,
      [NotNull] IManagedSequencePoint sequencePoint, [NotNull] IModuleInfo<TModule> moduleInfo);

    [NotNull] protected abstract InsertionResult<TModule>[] InsertCatchpoint([NotNull] Catchpoint catchpoint);

    [NotNull] protected abstract InsertionResult<TModule>[] InsertCatchpoint([NotNull] Catchpoint catchpoint, [NotNull] IModuleInfo<TModule> moduleInfo);

    [NotNull] protected abstract InsertionResult<TModule>[] InsertCatchpoint([NotNull] Catchpoint catchpoint, [NotNull] TType type, [NotNull] IModuleInfo<TModule> moduleInfo);

    [NotNull] protected abstract InsertionResult<TModule>[] InsertMethodBreakpoint([NotNull] MethodBreakpoint breakpoint);

    [NotNull] protected abstract InsertionResult<TModule>[] InsertMethodBreakpoint([NotNull] MethodBreakpoint breakpoint, [NotNull] IModuleInfo<TModule> moduleInfo);
  }
}
