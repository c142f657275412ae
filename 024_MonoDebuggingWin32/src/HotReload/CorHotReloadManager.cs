/*
 * Arranges hot reload startup on the CorDebug backend by planting function breakpoints at the
 * first IL instruction of configured entry-point methods and waiting for one of them to be hit.
 * Breakpoints go into modules already loaded and into each later-loaded module while none is
 * planted. When the runtime reports a breakpoint, TryHandleBreakpoint checks that the breakpoint
 * is one of its own and runs the caller's callback on the top frame. It then calls the controller
 * type's static Create(int, string) with the configured port and host addresses. After the first
 * successful handling, the breakpoints are deactivated, myAlreadyProcessed blocks any further
 * handling, and the hot reload operations are started with the configured id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Backend.Utils.CommandHandling;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.HotReload;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.CorAppDomainsInfo;
using Mono.Debugging.Win32.RuntimeEventProcessing;
using Mono.Debugging.Win32.Steppers;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.HotReload;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorHotReloadManager : HotReloadManagerBase<ICorValue>, IBreakpointHandler
{
  /// <summary>
  /// Matches a method named Create with exactly two parameters, an int followed by a string, which
  /// is the shape DoHandleBreakpoint passes the port and host addresses to.
  /// </summary>
  private static readonly Func<IMetadataMethodLite, bool> ourCreateMethodSelector = ml => ml.Name == "Create" && ml.Parameters.Length == 2 && ml.Parameters[0].Type.IsInt32() && ml.Parameters[1].Type.IsString();
  private CorDebuggerSession mySession;
  private HotReloadOperations myOperations;
  private CorAppDomainsManager myCorAppDomainsManager;
  private IValueFactory<ICorValue> myValueFactory;
  private const string ControllerTypeName = "LanraRio.HotReloadController";
  private const string ControllerMethodName = "Create";

  private readonly Lifetime myLifetime;
  /// <summary>
  /// Holds the breakpoints planted by TrySetEntryPoint; they are used to recognise this component's
  /// own breakpoints and are emptied by DeactivateBreakpoint.
  /// </summary>
  private readonly HashSet<ICorDebugFunctionBreakpoint> myBreakpoints;
  [CanBeNull]
  private Func<IStackFrame, bool> myOnBreakpoint;
  /// <summary>
  /// Becomes true after one successful handling and is never reset, so later breakpoint events and
  /// module loads are ignored.
  /// </summary>
  private bool myAlreadyProcessed;

  public CorHotReloadManager(Lifetime lifetime, ILogger logger, CorDebuggerSession session, HotReloadOperations operations,
    CorAppDomainsManager corAppDomainsManager, CorRuntimeEventProcessor runtimeEventProcessor,
    IDebuggingHelper<ICorValue> debuggingHelper, IValueFactory<ICorValue> valueFactory)
    : base(lifetime, logger, session, runtimeEventProcessor, debuggingHelper)
  {
    myLifetime = lifetime;
    mySession = session;
    myOperations = operations;
    myCorAppDomainsManager = corAppDomainsManager;
    myRuntimeEventProcessor = runtimeEventProcessor;
    myValueFactory = valueFactory;
    myBreakpoints = new HashSet<ICorDebugFunctionBreakpoint>();
  }

  private readonly CorRuntimeEventProcessor myRuntimeEventProcessor;

  /// <summary>Sets the entry points in the modules loaded so far and in each module loaded later, until one is set.</summary>
  protected override void SetEntryPoint(List<EntryPoint> entryPoints, Func<IStackFrame, bool> onBreakpoint)
  {
    foreach (var moduleInfo in myCorAppDomainsManager.GetAllModules())
      TrySetEntryPoint(moduleInfo, entryPoints, onBreakpoint);
    // The subscription lasts for myLifetime. A new module is searched only while no breakpoint is
    // held and none has been handled, so once one entry point is planted, later modules are
    // skipped.
    myRuntimeEventProcessor.OnModuleLoaded.Advise(myLifetime, module =>
    {
      if (myBreakpoints.Count == 0 && !myAlreadyProcessed)
        TrySetEntryPoint(myCorAppDomainsManager.GetOrCreateModuleInfo(module), entryPoints, onBreakpoint);
    });
  }

  /// <summary>
  /// Returns NotApplicable for foreign breakpoints and for any failure, leaving the event to other
  /// handlers. It returns ContinueExecution only after a successful handling, which also starts the
  /// hot reload operations.
  /// </summary>
  public HandleBreakpointResult TryHandleBreakpoint(ICorThread thread, ICorDebugBreakpoint breakpoint)
  {
    if (myAlreadyProcessed)
      return HandleBreakpointResult.NotApplicable;
    
    if (!DoHandleBreakpoint(thread, breakpoint))
      return HandleBreakpointResult.NotApplicable;

    myOperations.OnStart(mySession.Options.HotReload.Id);
    myAlreadyProcessed = true;
    return HandleBreakpointResult.ContinueExecution;
  }

  private bool DoHandleBreakpoint(ICorThread thread, ICorDebugBreakpoint breakpoint)
  {
    var hotReloadInfo = mySession.Options.HotReload;
    if (hotReloadInfo == null)
      return false;
    
    var onBreakpoint = myOnBreakpoint;
    if (onBreakpoint == null)
      return false;

    // A breakpoint that is not a function breakpoint, or one not planted here, is declined.
    var functionBreakpoint = breakpoint.QueryInterfaceOrNull<ICorDebugFunctionBreakpoint>();
    if (functionBreakpoint == null || !myBreakpoints.Contains(functionBreakpoint))
    {
      Logger.Info("Received break event, but for another breakpoint. Skip");
      return false;
    }
    
    Logger.Info("Received expected entry point breakpoint");
    // Both the callback and the debuggee evaluations run on the stopped thread's top frame; an
    // unknown thread or an empty stack declines the breakpoint.
    var frame = mySession.ThreadsManager!.GetThread(thread)?.CallStack.TopFrame;
    if (frame == null)
      return false;
    
    // Full invokes are enabled because creating the argument values and calling Create execute
    // code in the debuggee.
    var evaluationOptions = mySession.Options.EvaluationOptions.AllowFullInvokes(set: true);
    try
    {
      // If the callback returns false or throws, the breakpoint is declined without deactivation,
      // so a later hit of the same entry point can try again.
      if (!onBreakpoint(frame))
        return false;
    }
    catch (Exception e)
    {
      Logger.Error(e, "Failed to process breakpoint");
      return false;
    }
    
    
    // The controller type is looked up only after the callback has succeeded, across every module
    // currently loaded.
    var controllerTypeLite = FindControllerType();
    if (controllerTypeLite == null)
    {
      Logger.Error("Could not find " + ControllerTypeName + " type in runtime.");
      return false;
    }
    
    try
    {
      var port = myValueFactory.CreatePrimitive(frame, evaluationOptions, hotReloadInfo.Port);
      var hosts = myValueFactory.CreateString(frame, evaluationOptions, hotReloadInfo.HostAddresses);
      var controllerType = (IReifiedType<ICorValue>)mySession.TypeUniverse.GetReifiedType(frame.GetAppDomainId(), controllerTypeLite);
      // The Create call gets an evaluation timeout of 10000, and the selector picks the (int,
      // string) overload.
      var createdController = controllerType.CallStaticMethod(frame, evaluationOptions.WithOverridden(x => x.EvaluationTimeout = 10000), 
        ourCreateMethodSelector, [port, hosts]);
      if (createdController == null)
      {
        Logger.Error("Failed to initialize " + ControllerTypeName);
        return false;
      }
    }
    catch (Exception e)
    {
      Logger.Error(e, "Failed to create initialize HotReloadAgent");
    }
    
    // The breakpoints are deactivated and cleared here so that later hits of the same methods are
    // not reported again.
    DeactivateBreakpoint();
    return true;
  }

  /// <summary>
  /// For each entry point, looks up the type by qualified name and takes the first method whose
  /// name matches and whose parameter type full names include every expected argument type. For
  /// example, argTypes ["System.String[]"] matches Main(string[] args). That method gets a
  /// breakpoint at IL offset 0; an exception on one candidate is logged and the next candidate is
  /// tried.
  /// </summary>
  private void TrySetEntryPoint(CorModuleInfo moduleInfo, List<EntryPoint> entryPoints, Func<IStackFrame, bool> onBreakpoint)
  {
    foreach (var entryPoint in entryPoints)
    {
      var (typeName, method, argTypes) = entryPoint;
      var metadataType = moduleInfo.Metadata?.MetadataAssembly?.GetTypeFromQualifiedName(typeName);
      if (metadataType is not { IsResolved: true })
        continue;
      var member = MetadataUtil.GetTypeInfoForMetadataType(metadataType);
      if (member == null) continue;
      
      foreach (var candidate in member.GetMethods())
      {
        try
        {
          if (candidate.Name != method) 
            continue;
          // Parameter types are compared as a set of full names, so the check is containment
          // rather than an exact, ordered signature match.
          var metadataTypes = candidate.Parameters.Select(x => x.Type.FullName).ToJetHashSet();
          if (argTypes.Any(x => !metadataTypes.Contains(x)))
          {
            Logger.Info($"Found method with name: {method}, but incorrect parameters. Expected: {argTypes.Join(", ")}, Actual: {metadataTypes.Join(", ")}");
            continue;
          }

          myOnBreakpoint = onBreakpoint;
          var function = moduleInfo.Module.GetFunctionFromToken(candidate.Token.Value);
          if (function.TryGetILCode(out var code) != HResult.S_OK)
            continue;

          if (code.CreateBreakpoint(0, out var breakpoint) != HResult.S_OK)
            continue;

          breakpoint.Activate(true);
          myBreakpoints.Add(breakpoint);

          Logger.Info($"Found method for {nameof(EntryPoint)}: {entryPoint}. Breakpoint inserted (total active: {myBreakpoints.Count})");
          // Stops after the first candidate that gets a breakpoint; the remaining entry points are
          // still tried in this module.
          break;
        }
        catch (Exception e)
        {
          Logger.Error(e, $"Failed to process possible entrypoint {candidate.Name}");
        }
      }
    }
  }

  /// <summary>
  /// Loads the assembly at the given path into the target process through the debugging helper; any
  /// exception is logged and null is returned.
  /// </summary>
  protected override ICorValue? InjectAssembly(IStackFrame stackFrame, string assemblyLocation)
  {
    try
    {
      return myDebuggingHelper!.LoadAssemblyFromLocation(stackFrame, assemblyLocation);
    }
    catch (Exception e)
    {
      Logger.Error(e, "Failed to inject assembly to target process");
      return null;
    }
  }

  /// <summary>
  /// Walks every app domain, assembly and module, and returns the lite class type from the first
  /// module where ControllerTypeName resolves, or null if no module has it.
  /// </summary>
  [CanBeNull]
  private IMetadataTypeLite? FindControllerType()
  {
    foreach (var appDomain in myCorAppDomainsManager.GetAllAppDomains())
    foreach (var assembly in appDomain.GetAllAssemblies())
    foreach (var moduleInfo in assembly.GetAllModules()) 
    {
      var metadata = moduleInfo.Metadata;
      if (metadata?.MetadataAssembly == null) 
        continue;
      var metadataType = metadata.MetadataAssembly.GetTypeFromQualifiedName(ControllerTypeName);
      if (!metadataType.IsResolved)
        continue;
      var typeLiteInfo = MetadataUtil.GetTypeInfoForMetadataType(metadataType);
      if(typeLiteInfo != null)
        return typeLiteInfo.ToClassType().ToLite();
    }
    
    return null;
  }
  
  /// <summary>
  /// Turns off every planted breakpoint in the runtime before forgetting it.
  /// </summary>
  private void DeactivateBreakpoint()
  {
    foreach (var breakpoint in myBreakpoints)
      breakpoint.Activate(false);
    
    myBreakpoints.Clear();
  }
}
