/*
 * Turns client breakpoint requests into CLR debugging API breakpoints and maps CLR breakpoint hits
 * back to client breakpoints. A line breakpoint is resolved to a method token and IL offset and
 * created on that function's IL code. A method breakpoint looks up every method with the given
 * name on a type through module metadata and breaks at IL offset 0 of each. Catchpoints are
 * wrapped without touching any module. Failed HRESULTs go through HandleBreakpointFailure, which
 * turns them into a readable message carried by an InsertionResult in place of a binding.
 */
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.MetadataAndPdb;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.UI.Interop;
using JetBrains.Util;
using JetBrains.Util.Caches;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend;
using Mono.Debugging.Client;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.Assemblies;
using Mono.Debugging.Client.Breakpoints;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Threads;
using CollectionUtil = Debugger.Common.Utils.CollectionUtil;

namespace Mono.Debugging.Win32.Breakpoints
{
  /// <summary>
  /// Registered as a session component for the Cor debugger type; the generic arguments tie the
  /// base manager to the CLR debugging interfaces for app domains, assemblies, modules and types.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorBreakpointsManager : BreakpointsManager<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule, ICorDebugType>
  {
    /// <summary>
    /// Kept as the concrete CorDebuggerSession so its ThreadsManager and AppDomainsManager can be
    /// reached.
    /// </summary>
    public CorDebuggerSession Session { get; }
    /// <summary>
    /// Filled in by injection after construction rather than through the constructor.
    /// </summary>
    [Injected]
    public IExpressionEvaluators<ICorValue> Evaluators { get; protected internal set; }

    public CorBreakpointsManager(ILogger logger, Lifetime lifetime, [NotNull] IAppDomainsManager<ICorDebugAppDomain, ICorDebugAssembly, ICorDebugModule> appDomainsManager, [NotNull] CorDebuggerSession session, [NotNull] HeuristicPathResolver heuristicPathResolver)
      : base(logger, lifetime, appDomainsManager, session, heuristicPathResolver)
    {
      Session = session;
    }

    /// <summary>
    /// Wraps the raw CLR breakpoint in a DebuggerBreakEvent that serves as a lookup key, and
    /// returns null when no break event matches or the match is not a Breakpoint.
    /// </summary>
    [CanBeNull]
    public Breakpoint GetBreakpoint([NotNull] ICorDebugBreakpoint corBreakpoint)
    {
      var breakEvent = new DebuggerBreakEvent<ICorDebugBreakpoint>(corBreakpoint, null);
      return TryGetBreakEvent(breakEvent) as Breakpoint;
    }

    /// <summary>
    /// Returns true, meaning keep running, when the CLR breakpoint maps to no client breakpoint or
    /// that breakpoint has no break event info. Otherwise BreakEventsUtil decides, given the
    /// session's thread object for the raw thread.
    /// </summary>
    public bool ShouldContinueOnBreakpoint([NotNull] ICorDebugThread thread, [NotNull] ICorDebugBreakpoint corBreakpoint)
    {
      Breakpoint breakpoint = GetBreakpoint(corBreakpoint);
      if (breakpoint == null)
        return true;

      BreakEventInfo<ICorDebugModule> breakEventInfo = GetBreakEventInfo(breakpoint);
      if (breakEventInfo == null)
        return true;

      return BreakEventsUtil.ShouldContinueOnBreakpoint(breakpoint, Session.ThreadsManager.GetThread(CorThread.Create(thread)), breakEventInfo, Session, Logger);
    }

    /// <summary>
    /// Fetches the function by method token, gets its IL code, then creates the breakpoint at the
    /// sequence point's IL offset. Each failed step returns a one-element array holding only an
    /// error message. The binding is marked internal only when the module's symbol reader reports
    /// the breakpoint's file as an internal document. A null reader or document counts as not
    /// internal.
    /// </summary>
    protected override InsertionResult<ICorDebugModule>[] InsertBreakpoint(LineBreakpoint breakpoint, [NotNull] IManagedSymbolMethod method, [NotNull] IManagedSequencePoint sequencePoint,
      [NotNull] IModuleInfo<ICorDebugModule> moduleInfo)
    {
      Logger.WhenTrace()?.Trace($"Inserting breakpoint {breakpoint} into method {method}, sequence point {sequencePoint} (module = {moduleInfo})");

      // The raw HRESULT is cast to HResults so HandleBreakpointFailure can match known codes by
      // name.
      var getILResult = (HResults) moduleInfo.Module.GetFunctionFromToken(method.Token)
        .GetILCode(out ICorDebugCode code);
      (bool continueExecution, string message) = HandleBreakpointFailure(getILResult);

      if (!continueExecution)
      {
        return CollectionUtil.WrapInArray(
          new InsertionResult<ICorDebugModule>($"Could not get the IL Code of a Function to set a Breakpoint. {message}"));
      }

      var createBreakpointResult = (HResults) code.CreateBreakpoint((uint) sequencePoint.Offset, out ICorDebugFunctionBreakpoint corDebugFunctionBreakpoint);
      (continueExecution, message) = HandleBreakpointFailure(createBreakpointResult);

      if (!continueExecution)
      {
        return CollectionUtil.WrapInArray(
          new InsertionResult<ICorDebugModule>($"Could not create the breakpoint. {message}")
        );
      }

      // A successful HRESULT is not taken as proof that the out breakpoint was set, so it is
      // checked on its own.
      if (corDebugFunctionBreakpoint == null)
      {
        return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>(
          $"Failed to create {nameof(ICorDebugFunctionBreakpoint)}"));
      }

      base.LogBreakpointInserted(breakpoint, sequencePoint);

      // The binding's lifetime ends as soon as either the breakpoint or the module's lifetime
      // ends.
      var bindingLifetimeDefinition = breakpoint.Lifetime.Intersect(moduleInfo.Lifetime);
      var corBindingLineBreakpoint = new CorBindingLineBreakpoint(
        bindingLifetimeDefinition,
        Logger,
        moduleInfo.Module,
        corDebugFunctionBreakpoint,
        methodToken: new MetadataToken(method.Token),
        offset: sequencePoint.Offset,
        isInternalBreakEvent: moduleInfo.Reader?.GetDocument(breakpoint.FileName)?.IsInternal() == true,
        id: breakpoint.ToString());
      return CollectionUtil.WrapInArray(
        new InsertionResult<ICorDebugModule>(
          corBindingLineBreakpoint));
    }

    /// <summary>
    /// Repeats InsertBreakpoint's steps for a raw token and offset. It returns null on success,
    /// with the breakpoint in corBp. On failure it returns a one-element error array. The caller
    /// checks corBp for null, not the returned array.
    /// </summary>
    private InsertionResult<ICorDebugModule>[] CreateCorDebugFunctionBreakpoint(
      IModuleInfo<ICorDebugModule> moduleInfo, MetadataToken methodToken, uint offset,
      out ICorDebugFunctionBreakpoint corBp)
    {
      // Cleared first so the out value is defined on the early return after GetILCode fails.
      corBp = null;

      var getCodeResult = (HResults) moduleInfo.Module.GetFunctionFromToken(methodToken.Value).GetILCode(out ICorDebugCode code);
      (bool continueExecution, string message) = HandleBreakpointFailure(getCodeResult);

      if (!continueExecution)
      {
        return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>("Could not get the IL Code of a Function to set a Breakpoint. " + message));
      }

      var createBreakpoint = (HResults) code.CreateBreakpoint(offset, out corBp);
      (continueExecution, message) = HandleBreakpointFailure(createBreakpoint);

      if (!continueExecution)
      {
        return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>("Could not create the breakpoint. " + message));
      }

      if (corBp == null)
      {
        return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>($"Failed to create {nameof(ICorDebugFunctionBreakpoint)}"));
      }

      return null;
    }

    /// <summary>
    /// A catchpoint needs no code location, so every overload produces the same single
    /// CorBindingCatchpoint.
    /// </summary>
    protected override InsertionResult<ICorDebugModule>[] InsertCatchpoint(Catchpoint catchpoint)
    {
      return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>(new CorBindingCatchpoint(catchpoint)));
    }

    /// <summary>
    /// Module and type are ignored; the result is the same as the module-less overload.
    /// </summary>
    protected override InsertionResult<ICorDebugModule>[] InsertCatchpoint(Catchpoint catchpoint, IModuleInfo<ICorDebugModule> moduleInfo)
    {
      return InsertCatchpoint(catchpoint);
    }

    protected override InsertionResult<ICorDebugModule>[] InsertCatchpoint(Catchpoint catchpoint,
      ICorDebugType type, IModuleInfo<ICorDebugModule> moduleInfo)
    {
      return InsertCatchpoint(catchpoint);
    }

    /// <summary>
    /// Tries every module the session knows. Modules lacking the type add error results, so the
    /// array mixes bindings and errors.
    /// </summary>
    protected override InsertionResult<ICorDebugModule>[] InsertMethodBreakpoint(MethodBreakpoint breakpoint)
    {
      return Session.AppDomainsManager.GetAllModules().SelectMany(m => InsertMethodBreakpoint(breakpoint, m)).ToArray();
    }

    /// <summary>
    /// Walks a chain of lookups: metadata, then type, then type info, then methods with the given
    /// name. The first missing link ends the lookup with a single error result for this module.
    /// </summary>
    protected override InsertionResult<ICorDebugModule>[] InsertMethodBreakpoint(MethodBreakpoint breakpoint, IModuleInfo<ICorDebugModule> moduleInfo)
    {
      string moduleName = moduleInfo.Module.GetNameSafe();
      DebuggerModuleMetadata metadata = moduleInfo.Metadata;
      if (metadata == null)
        return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>(moduleName + ": could not find metadata for module"));

      // Messages use the full assembly name when metadata provides one, and the module name
      // otherwise.
      moduleName = metadata.MetadataAssembly.AssemblyName?.FullName ?? moduleName;
      // Type forwarders are not followed into other assemblies.
      IMetadataType metadataType = metadata.MetadataAssembly.GetTypeFromQualifiedName(breakpoint.ClrTypeName, resolveForwarders: false);
      if (!metadataType.IsResolved)
        return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>(moduleName + ": could not find type by clr type name"));

      IMetadataTypeInfo typeInfo = MetadataUtil.GetTypeInfoForMetadataType(metadataType);
      if (typeInfo == null)
        return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>(moduleName + ": could not get type info from type"));

      // Matching is by name alone, so every overload with that name gets its own breakpoint.
      List<IMetadataMethod> metadataMethods = typeInfo.GetMethods().Where(m => m.Name == breakpoint.MethodName).ToList();
      if (metadataMethods.IsEmpty())
        return CollectionUtil.WrapInArray(new InsertionResult<ICorDebugModule>($"{moduleName}: could not find method {breakpoint.MethodName} in type "));

      var results = new List<InsertionResult<ICorDebugModule>>();
      foreach (IMetadataMethod method in metadataMethods)
      {
        // Offset 0 is the start of the method's IL, so the breakpoint fires on entry.
        InsertionResult<ICorDebugModule>[] createResult = CreateCorDebugFunctionBreakpoint(moduleInfo, method.Token, 0, out ICorDebugFunctionBreakpoint corBp);
        // A null breakpoint means creation failed. Its error is kept, and the loop goes on to the
        // remaining overloads.
        if (corBp == null)
        {
          results.AddRange(createResult);
          continue;
        }

        base.LogBreakpointInserted(breakpoint);

        var corBp2 = new CorBindingMethodBreakpoint(breakpoint.Lifetime.Intersect(moduleInfo.Lifetime), Logger, moduleInfo.Module, corBp, method.Token, id: breakpoint.ToString());
        results.Add(new InsertionResult<ICorDebugModule>(corBp2));
      }

      return results.ToArray();
    }

    /// <summary>
    /// Success gives (true, null). The three codes below get short fixed messages. Any other
    /// failure yields false plus the message of the exception built from the HRESULT, or "It
    /// failed." when no exception is produced.
    /// </summary>
    public (bool continueExecution, string message) HandleBreakpointFailure(HResults hr)
    {
      if (hr.Succeeded())
        return (true, null);

      switch (hr)
      {
        case HResults.CORDBG_E_UNABLE_TO_SET_BREAKPOINT:
          return (false, "Invalid breakpoint position");
        case HResults.CORDBG_E_PROCESS_TERMINATED:
          return (false, "Process terminated");
        case HResults.CORDBG_E_CODE_NOT_AVAILABLE:
          return (false, "Module is not loaded");
      }
      // Only codes that HResults does not name are logged as errors; named but unhandled codes
      // just return their message.
      if (!typeof(HResults).IsEnumDefined((int) hr))
      {
        Logger.Error(
          HResultHelpers.GetExceptionIfFailed((int) hr),
          "Unknown exception when setting breakpoint.");
      }

      return (false, HResultHelpers.GetExceptionIfFailed((int) hr).NotNull("It failed.").Message);
    }
  }
}
