/*
 * Turns the debugger's line breakpoints, method breakpoints and catchpoints into Mono
 * soft-debugger event requests on methods and types loaded in the target VM. The base manager
 * drives binding and calls the Insert* overrides here; each override resolves method or type
 * mirrors and wraps each resulting request in a binding object whose lifetime is the break event's
 * lifetime intersected with its module's lifetime. Line breakpoints find candidate method mirrors
 * by metadata token, by symbol lookup or by owning-class name, then map the sequence point to the
 * nearest IL location. When a break event is added, OnBreakEventAdded either queues it on the
 * session or updates the type-load filter at once, depending on whether the session is running and
 * whether the event can already bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.Breakpoints;
using Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo;
using Mono.Debugging.Soft.Utils;
using Mono.Debugging.Utils;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using Debugger.Common.Utils;

namespace Mono.Debugging.Soft.Breakpoints
{
  [DebuggerSessionComponent(typeof (SoftDebuggerType))]
  public class SoftDebuggerBreakpointsManager :
    BreakpointsManager<AppDomainMirror, AssemblyMirror, ModuleMirror, TypeMirror>
  {
    private readonly SoftDebuggerSession mySession;
    private readonly SoftDebuggerAppDomainsManager myAppDomainsManager;

    /// <summary>
    /// Taken from the session in the constructor; used when catchpoints on generic type definitions
    /// need the type-load filters updated by name.
    /// </summary>
    [NotNull]
    private readonly SoftDebuggerTypeLoadManager myTypeLoadManager;

    public SoftDebuggerBreakpointsManager(ILogger logger, Lifetime lifetime,
      [NotNull] SoftDebuggerAppDomainsManager appDomainsManager,
      [NotNull] SoftDebuggerSession session,
      [NotNull] HeuristicPathResolver heuristicPathResolver)
      : base(logger, lifetime, appDomainsManager, session, heuristicPathResolver)
    {
      this.mySession = session;
      this.myAppDomainsManager = appDomainsManager;
      this.myTypeLoadManager = session.TypeLoadManager;
      // Subscribing here routes every break event added to the base manager through
      // OnBreakEventAdded, so the type-load filter is kept in step from the first addition.
      this.BreakEventAdded += this.OnBreakEventAdded;
    }

    /// <summary>
    /// Binds pending break events against a newly seen type. Catchpoints and method breakpoints
    /// compare their type name with the type's generic definition name, so a closed generic
    /// instance matches an event written against its definition; line breakpoints match when their
    /// file is among the type's source files.
    /// </summary>
    public void BindBreakEventsForType(TypeMirror type)
    {
      // Materialized once, so the predicate does not re-query the VM for each break event.
      ISymbolUrl[] sources = type.GetSourceFiles(true).Select(x => (ISymbolUrl)new SymbolUrl(x)).ToArray();
      this.BindBreakEventsForType(type, type.Module, breakEvent =>
      {
        switch (breakEvent)
        {
          case Catchpoint catchpoint:
            return catchpoint.ExceptionName == type.TryGetGenericTypeDefinition().FullName;
          case LineBreakpoint lineBreakpoint:
            return sources.ContainsMatched(lineBreakpoint.FileName);
          case MethodBreakpoint methodBreakpoint:
            return methodBreakpoint.ClrTypeName == type.TryGetGenericTypeDefinition().FullName;
          // Only the three break event kinds are expected here; any other kind is treated as a
          // programming error.
          default:
            throw new InvalidOperationException(
              string.Format("Invalid BreakEvent {0}", breakEvent));
        }
      });
    }

    /// <summary>
    /// Binds break events against a module. When the host can supply debug info every event is
    /// tried; otherwise line breakpoints outside solution files are skipped, while catchpoints and
    /// method breakpoints are always tried.
    /// </summary>
    public void BindBreakEventsForModule(ModuleMirror module, bool canGetDebugInfoFromHost)
    {
      this.BindBreakEventsForModule(module, breakEvent =>
      {
        if (canGetDebugInfoFromHost || breakEvent is Catchpoint || breakEvent is MethodBreakpoint)
          return true;
        return breakEvent is LineBreakpoint lineBreakpoint && lineBreakpoint.IsSolutionFile;
      });
    }

    [CanBeNull]
    public BreakEventInfo<ModuleMirror> GetBreakEventInfo([NotNull] EventRequest request)
    {
      // Null when no registered break event owns the request, and then no info lookup is
      // attempted.
      BreakEvent breakEvent = this.GetBreakEvent(request);
      return breakEvent == null ? null : this.GetBreakEventInfo(breakEvent);
    }

    [CanBeNull]
    public BreakEvent GetBreakEvent([NotNull] EventRequest request) =>
      this.TryGetBreakEvent(new DebuggerBreakEvent<EventRequest>(request,
        (IEqualityComparer<EventRequest>) null));

    /// <summary>
    /// Produces one insertion result per candidate method mirror, or a single failure result. A
    /// failure is marked TypeNotLoaded only when the document has no URL or no types are loaded for
    /// it, which distinguishes "wait for a type load" from a plain lookup failure.
    /// </summary>
    protected override InsertionResult<ModuleMirror>[] InsertBreakpoint(
      LineBreakpoint breakpoint,
      IManagedSymbolMethod method,
      IManagedSequencePoint sequencePoint,
      IModuleInfo<ModuleMirror> moduleInfo)
    {
      this.Logger.WhenTrace()?.Trace(
        $"Trying to insert breakpoint {breakpoint} into method {method}, sequence point {sequencePoint}");
      IEnumerable<MethodMirror> candidates = this.GetCandidates(method, moduleInfo);
      this.Logger.WhenTrace()?.Trace(
        $"Available method mirrors: {string.Join(", ", candidates.Select<MethodMirror, string>(m => string.Format("{0} ({1})", m.Name, m.MetadataToken)))}");
      if (candidates.IsEmpty<MethodMirror>())
      {
        this.Logger.WhenTrace()?.Trace("No method mirrors are available");
        IManagedSymbolUrl url = method.Documents.FirstOrDefault<IManagedSymbolDocument>()?.Url;
        if (url == null || this.myAppDomainsManager.GetTypes(url, false).IsEmpty<TypeMirror>())
        {
          this.Logger.WhenTrace()?.Trace(
            url == null ? "No document url is provided" : "No types are loaded yet");
          return new InsertionResult<ModuleMirror>(
            string.Format("Didn't find loaded method for {0}:{1}. Type is not loaded yet.",
              sequencePoint.Document.Url.ShortName.Name,
              sequencePoint.StartLine),
            BreakpointInsertionFailureKind.TypeNotLoaded).WrapInArray<InsertionResult<ModuleMirror>>();
        }
        return new InsertionResult<ModuleMirror>(
          string.Format("Didn't find loaded method for {0}", sequencePoint))
          .WrapInArray<InsertionResult<ModuleMirror>>();
      }
      // All candidates are assumed to share the declaring type of the first one.
      TypeMirror declaringType = candidates.First<MethodMirror>().DeclaringType;
      // For a generic declaring type the candidates are replaced by the methods the open type
      // returns for the same metadata token, when the open type can be found.
      if (declaringType.IsGenericType)
      {
        TypeMirror openType = declaringType.GetOpenType(this.myAppDomainsManager);
        if (openType != null)
          candidates = openType.GetAllMethods(method.Token, true);
      }
      List<IBindingBreakEvent<ModuleMirror>> bindingBreakEventList = new List<IBindingBreakEvent<ModuleMirror>>();
      foreach (MethodMirror methodMirror in candidates)
      {
        Location location = this.GetLocation(methodMirror, sequencePoint);
        // Falls back to the sequence point's own offset when the method has no locations; the
        // final constructor argument records whether a real location was used.
        int ilOffset = location?.ILOffset ?? sequencePoint.Offset;
        EventRequest breakpointRequest = this.CreateBreakpointRequest(methodMirror, ilOffset);
        bindingBreakEventList.Add(new SoftDebuggerBindingLineBreakpointRequest(
          breakpoint.Lifetime.Intersect(moduleInfo.Lifetime), breakpointRequest, ilOffset, methodMirror.Id,
          moduleInfo.Module.Id, this.mySession, location != null));
      }
      this.LogBreakpointInserted(breakpoint, sequencePoint);
      return bindingBreakEventList.Select<IBindingBreakEvent<ModuleMirror>, InsertionResult<ModuleMirror>>(
        x =>
          new InsertionResult<ModuleMirror>(x)).ToArray<InsertionResult<ModuleMirror>>();
    }

    /// <summary>
    /// Picks the location whose IL offset is closest to the sequence point's offset. For example,
    /// with a sequence point at offset 10 and locations at 0, 8 and 14, the distances are 10, 2 and
    /// 4, so the location at 8 is chosen. Null is allowed when nothing can be chosen.
    /// </summary>
    [CanBeNull]
    private Location GetLocation(
      [NotNull] MethodMirror method,
      [NotNull] IManagedSequencePoint sequencePoint)
    {
      return method.Locations.TakeMin<Location, int>(x =>
        Math.Abs(x.ILOffset - sequencePoint.Offset));
    }

    /// <summary>
    /// Tries up to three strategies in order: direct lookup by metadata token, symbol-based lookup
    /// for internal documents, and finally lookup through the owning class name read from the
    /// module's metadata.
    /// </summary>
    [NotNull]
    private IEnumerable<MethodMirror> GetCandidates(
      [NotNull] IManagedSymbolMethod method,
      [NotNull] IModuleInfo<ModuleMirror> moduleInfo)
    {
      // The token lookup runs only when the option is on and the VM version is at least 2.47. A
      // null result or an exception is logged, and the search falls through to the next
      // strategies.
      if (this.mySession.Options.ForceLoadMethodByToken &&
          this.mySession.VirtualMachine.Version.AtLeast(2, 47))
      {
        try
        {
          MethodMirror methodMirror = moduleInfo.Module.Assembly.GetMethod(method.Token);
          if (methodMirror != null)
            return methodMirror.WrapInArray<MethodMirror>();
          this.Logger.Error(string.Format("method mirror is null for methodToken: {0}", method.Token));
        }
        catch (Exception ex)
        {
          this.Logger.Error(ex,
            string.Format("Failed to get method from token: {0} for module {1}", method.Token,
              moduleInfo.Module.Name));
        }
      }

      if (method.Documents.First<IManagedSymbolDocument>().IsInternal())
      {
        List<MethodMirror> methods = this.myAppDomainsManager.GetMethods(method, true, this.Logger).ToList<MethodMirror>();
        // Found methods are returned as is; an empty list is also returned unless experimental
        // full PDB support is enabled.
        if (methods.Any<MethodMirror>() || !this.mySession.IsExperimentalFullPdbSupportEnabled())
          return methods;
        IManagedSymbolReader reader = moduleInfo.Reader;
        // Only a module with a reader whose symbols type is NONE continues to the metadata lookup;
        // every other case returns the empty list.
        if (reader == null || reader.SymbolsType != SymbolsType.NONE)
        {
          this.Logger.Trace(
            $"Didn't find any method mirrors for method {method} inside internal document with non full pdb");
          return methods;
        }
      }

      // Prefers the module path known to the debug data provider and otherwise parses the assembly
      // location. No owning class name gives an empty result; otherwise types with that name and
      // MVID are restricted to this module, and each contributes its method with the same token,
      // if it has one.
      Guid mvid = moduleInfo.Mvid;
      FileSystemPath path = this.mySession.DebugDataProvider.TryGetModulePath(mvid) ??
                            FileSystemPath.TryParse(moduleInfo.Module.Assembly.Location);
      string owningClassFullName = MetadataUtil.GetOwningClassFullName(method.Token, path);
      return owningClassFullName == null
        ? EmptyArray<MethodMirror>.Instance
        : this.mySession.AppDomainsManager.ForceGetTypesForNameAndMvid(owningClassFullName, mvid, true, true)
          .Where<TypeMirror>(x => x.Module.Id == moduleInfo.Module.Id)
          .SelectNotNull<TypeMirror, MethodMirror>(
            x => x.GetMethods().FirstOrDefault<MethodMirror>(
              m => m.MetadataToken == method.Token));
    }

    /// <summary>
    /// With no specific type, the catchpoint is bound to every loaded type carrying the exception
    /// name.
    /// </summary>
    protected override InsertionResult<ModuleMirror>[] InsertCatchpoint(Catchpoint catchpoint) =>
      this.InsertCatchpoint(catchpoint,
        (TypeMirror) null);

    /// <summary>
    /// The module info is not used; only the given type is bound.
    /// </summary>
    protected override InsertionResult<ModuleMirror>[] InsertCatchpoint(
      Catchpoint catchpoint,
      TypeMirror type,
      IModuleInfo<ModuleMirror> moduleInfo)
    {
      return this.InsertCatchpoint(catchpoint, type);
    }

    /// <summary>
    /// Rejects VMs below protocol version 2.9 with a failure result. Builds one catchpoint binding
    /// per exception type, each tied to that type's module lifetime.
    /// </summary>
    private InsertionResult<ModuleMirror>[] InsertCatchpoint(
      Catchpoint catchpoint,
      [CanBeNull] TypeMirror currentExceptionTypeInstance)
    {
      VersionInfo version = this.mySession.VirtualMachine.Version;
      if (!version.AtLeast(2, 9))
        return new InsertionResult<ModuleMirror>(
          string.Format("Invalid protocol version MajorVersion: {0}, MinorVersion: {1}", version.MajorVersion,
            version.MinorVersion)).WrapInArray<InsertionResult<ModuleMirror>>();
      string exceptionName = catchpoint.ExceptionName;
      // A supplied type is bound alone; otherwise all types with the exception name are
      // force-fetched.
      List<TypeMirror> exceptionTypes = (currentExceptionTypeInstance == null
          ? this.myAppDomainsManager.ForceGetTypesForName(exceptionName, false, true)
          : new List<TypeMirror>()
          {
            currentExceptionTypeInstance
          })
        .ToList<TypeMirror>();
      if (exceptionTypes.IsEmpty<TypeMirror>())
        return new InsertionResult<ModuleMirror>(
          string.Format("Didn't find loaded types for {0}", catchpoint)).WrapInArray<InsertionResult<ModuleMirror>>();
      List<InsertionResult<ModuleMirror>> insertionResultList = new List<InsertionResult<ModuleMirror>>();
      foreach (TypeMirror type in exceptionTypes)
      {
        // A generic type definition found by name also registers the exception name with the
        // type-load filters.
        if (type.IsGenericTypeDefinition && currentExceptionTypeInstance == null)
          this.myTypeLoadManager.UpdateTypeLoadFiltersForTypeNames(new string[1]
          {
            exceptionName
          });
        EventRequest catchpointRequest = this.CreatCatchpointRequest(type, catchpoint.IncludeSubclasses);
        SoftDebuggerAppDomainsInfo.SoftDebuggerModuleInfo moduleInfo =
          this.mySession.AppDomainsManager.GetOrCreateModuleInfo(type.Module);
        InsertionResult<ModuleMirror> insertionResult = new InsertionResult<ModuleMirror>(
          new SoftDebuggerBindingCatchpointRequest(
            catchpoint.Lifetime.Intersect(moduleInfo.Lifetime),
            catchpointRequest, type, this.mySession));
        insertionResultList.Add(insertionResult);
      }

      return insertionResultList.ToArray();
    }

    /// <summary>
    /// The module argument is ignored; the search is by name across loaded types.
    /// </summary>
    protected override InsertionResult<ModuleMirror>[] InsertCatchpoint(
      Catchpoint catchpoint,
      IModuleInfo<ModuleMirror> moduleInfo)
    {
      return this.InsertCatchpoint(catchpoint);
    }

    /// <summary>
    /// Binds the breakpoint to every method with a matching name across all loaded types with the
    /// CLR type name, so every overload gets its own request. The same 2.9 protocol check as for
    /// catchpoints applies.
    /// </summary>
    protected override InsertionResult<ModuleMirror>[] InsertMethodBreakpoint(
      MethodBreakpoint breakpoint)
    {
      VersionInfo version = this.mySession.VirtualMachine.Version;
      if (!version.AtLeast(2, 9))
        return new InsertionResult<ModuleMirror>(
          string.Format("Invalid protocol version MajorVersion: {0}, MinorVersion: {1}", version.MajorVersion,
            version.MinorVersion)).WrapInArray<InsertionResult<ModuleMirror>>();
      List<TypeMirror> types = this.myAppDomainsManager.ForceGetTypesForName(breakpoint.ClrTypeName, false, true).ToList<TypeMirror>();
      if (types.IsEmpty<TypeMirror>())
        return new InsertionResult<ModuleMirror>(
          string.Format("Didn't find loaded types for {0}", breakpoint)).WrapInArray<InsertionResult<ModuleMirror>>();
      List<MethodMirror> methodMirrorList = types.SelectMany<TypeMirror, MethodMirror>(
          t => t.GetMethods())
        .Where<MethodMirror>(m => m.Name == breakpoint.MethodName).ToList<MethodMirror>();
      if (methodMirrorList.IsEmpty<MethodMirror>())
        return new InsertionResult<ModuleMirror>(
          string.Format("Didn't find methods for ${0}", breakpoint)).WrapInArray<InsertionResult<ModuleMirror>>();
      List<InsertionResult<ModuleMirror>> insertionResultList = new List<InsertionResult<ModuleMirror>>();
      foreach (MethodMirror methodMirror in methodMirrorList)
      {
        SoftDebuggerAppDomainsInfo.SoftDebuggerModuleInfo moduleInfo =
          this.mySession.AppDomainsManager.GetOrCreateModuleInfo(methodMirror.DeclaringType.Module);
        // Offset 0 places the breakpoint at the method's first IL instruction.
        EventRequest breakpointRequest = this.CreateBreakpointRequest(methodMirror, 0);
        SoftDebuggerBindingMethodBreakpointRequest bindingEvent =
          new SoftDebuggerBindingMethodBreakpointRequest(
            breakpoint.Lifetime.Intersect(moduleInfo.Lifetime), breakpointRequest, methodMirror.Id,
            moduleInfo.Module.Id, this.mySession);
        insertionResultList.Add(new InsertionResult<ModuleMirror>(
          bindingEvent));
      }

      return insertionResultList.ToArray();
    }

    protected override InsertionResult<ModuleMirror>[] InsertMethodBreakpoint(
      MethodBreakpoint breakpoint,
      IModuleInfo<ModuleMirror> moduleInfo)
    {
      return this.InsertMethodBreakpoint(breakpoint);
    }

    /// <summary>
    /// Events that could not be bound are queued on the session for the type-load filter.
    /// </summary>
    protected override void BreakEventUnbounded(BreakEventInfo<ModuleMirror> breakEvent) =>
      this.mySession.QueueBreakEventForTypeLoadFilter(breakEvent.BreakEvent);

    protected override IModuleResolveContextCookie CreateModuleResolveContext() =>
      new SoftDebuggerModuleResolveContextCookie(this.mySession);

    /// <summary>
    /// Returns true when the break event cannot be bound against what is loaded now. Line
    /// breakpoints outside solution files never need it; catchpoints and method breakpoints need it
    /// when no type with their name is loaded; unknown kinds default to true.
    /// </summary>
    private bool NeedUpdateTypeLoadFilter(BreakEvent breakEvent)
    {
      switch (breakEvent)
      {
        case LineBreakpoint _ when !((LineBreakpoint) breakEvent).IsSolutionFile:
          return false;
        case LineBreakpoint _:
          LineBreakpoint lineBreakpoint = (LineBreakpoint) breakEvent;
          List<Tuple<IManagedSymbolDocument, IModuleInfo<ModuleMirror>>> documentsWithModules = DebugPathsUtils
            .GetPathSymbolManager(lineBreakpoint.FileName)
            .GetSymbolDocumentsWithModules<ModuleMirror>(this.myAppDomainsManager)
            .ToList<Tuple<IManagedSymbolDocument, IModuleInfo<ModuleMirror>>>();
          // No symbol documents for the file means nothing can bind yet.
          if (documentsWithModules.IsEmpty<Tuple<IManagedSymbolDocument, IModuleInfo<ModuleMirror>>>())
            return true;
          foreach (Tuple<IManagedSymbolDocument, IModuleInfo<ModuleMirror>> documentWithModule in documentsWithModules)
          {
            List<Tuple<IManagedSymbolMethod, IManagedSequencePoint[]>> methodsAndSequencePoints = documentWithModule.Item1
              .ResolveBestMethodAndSequencePoints(lineBreakpoint.Line, lineBreakpoint.Column,
                lineBreakpoint.IsMultiMethodBreakpoint).ToList<Tuple<IManagedSymbolMethod, IManagedSequencePoint[]>>();
            // The first document that resolves any methods decides the answer: true if one of its
            // methods is in an internal document and has no loaded method mirror. Documents that
            // resolve nothing are skipped, and if all are skipped the result is true.
            if (!methodsAndSequencePoints.IsEmpty<Tuple<IManagedSymbolMethod, IManagedSequencePoint[]>>())
              return methodsAndSequencePoints.Any<Tuple<IManagedSymbolMethod, IManagedSequencePoint[]>>(
                pair =>
                  pair.Item1.Documents.First<IManagedSymbolDocument>().IsInternal() &&
                  this.myAppDomainsManager
                    .GetMethods(pair.Item1, false, this.Logger).IsEmpty<MethodMirror>());
          }

          return true;
        case Catchpoint _:
          return this.myAppDomainsManager
            .ForceGetTypesForName(((Catchpoint) breakEvent).ExceptionName, false, true).IsEmpty<TypeMirror>();
        case MethodBreakpoint _:
          return this.myAppDomainsManager
            .ForceGetTypesForName(((MethodBreakpoint) breakEvent).ClrTypeName, false, true).IsEmpty<TypeMirror>();
        default:
          return true;
      }
    }

    /// <summary>
    /// Does nothing before the VM exists. While the session is running the filter is always updated
    /// at once; when stopped, events that need no filter update are queued instead.
    /// </summary>
    private void OnBreakEventAdded(BreakEvent breakEvent)
    {
      if (this.mySession.VirtualMachine == null)
        return;
      if (!this.mySession.IsRunning && !this.NeedUpdateTypeLoadFilter(breakEvent))
        this.mySession.QueueBreakEventForTypeLoadFilter(breakEvent);
      else
        this.mySession.TypeLoadManager.UpdateTypeLoadFilter(breakEvent);
    }

    protected override IManagedSymbolDocument GetSymbolDocument(
      IUserDebugPath fileName,
      IModuleInfo<ModuleMirror> moduleInfo)
    {
      // The document is taken from module info held by the app domains manager for the same
      // module.
      return this.myAppDomainsManager.GetOrCreateModuleInfo(moduleInfo.Module).GetDocument(fileName);
    }

    /// <summary>
    /// The request covers both caught and uncaught exceptions. IncludeSubclasses is set only on VMs
    /// of version 2.25 or later, so older VMs silently get the request without it.
    /// </summary>
    private EventRequest CreatCatchpointRequest(TypeMirror type, bool includeSubclasses)
    {
      ExceptionEventRequest exceptionRequest =
        this.mySession.VirtualMachine.CreateExceptionRequest(type, true, true);
      if (!this.mySession.VirtualMachine.Version.AtLeast(2, 25))
        return exceptionRequest;
      exceptionRequest.IncludeSubclasses = includeSubclasses;
      return exceptionRequest;
    }

    [NotNull]
    private EventRequest CreateBreakpointRequest([NotNull] MethodMirror method, int ilOffset) =>
      this.mySession.VirtualMachine.CreateBreakpointRequest(method, ilOffset);
  }
}
