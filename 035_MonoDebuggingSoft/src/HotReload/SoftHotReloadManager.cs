/*
 * Starts a hot reload agent inside the debuggee once its entry point is reached. SetEntryPoint
 * waits for the entry type to load, finds a method whose name matches and whose parameter types
 * cover the expected ones, stores it with the callback, and sets a breakpoint at IL offset 0.
 * HandleBreakpoint checks that the hit belongs to that method and request, runs the callback on
 * the top frame, then locates the agent type in the runtime. It calls the agent's static
 * Create(int, string) with the configured port and host addresses. After the first success,
 * OnStart is signalled. Only breakpoints from this manager's request are claimed after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.HotReload;
using Mono.Debugging.Client.Utils;
using Mono.Debugging.Soft.Breakpoints;
using Mono.Debugging.Soft.MetadataLite;
using Mono.Debugging.Soft.RuntimeEvents;
using Mono.Debugging.Soft.Utils;
using MetadataLite.API;
using MetadataLite.Services;
using LanraRio;

#nullable enable
namespace Mono.Debugging.Soft.HotReload
{
  [DebuggerSessionComponent(typeof (SoftDebuggerType))]
  public class SoftHotReloadManager : HotReloadManagerBase<Value>, IBreakpointHandler
  {
    private readonly Lifetime myLifetime;
    private readonly SoftDebuggerSession mySession;
    private readonly SoftHotReloadOperations mySoftHotReloadOperations;
    private readonly SoftRuntimeEventsManager myRuntimeEventsManager;
    private readonly IValueFactory<Value> myFactory;
    /// <summary>
    /// Set only by SetEntryPoint's type-load handler; until then every breakpoint is declined.
    /// </summary>
    [CanBeNull] private MethodMirror myEntryPointMethod;
    [CanBeNull] private Func<IStackFrame, bool> myOnBreakpoint;
    /// <summary>
    /// The entry-point breakpoint request; later events are matched against it by reference.
    /// </summary>
    private BreakpointEventRequest myRequest;
    /// <summary>
    /// Becomes true only after a successful run, so a failed attempt lets a later hit try again.
    /// </summary>
    private bool myAlreadyProcessed;

    public SoftHotReloadManager(
      Lifetime lifetime,
      ILogger logger,
      SoftDebuggerSession session,
      SoftHotReloadOperations softHotReloadOperations,
      SoftRuntimeEventsManager runtimeEventsManager,
      IDebuggingHelper<Value> debuggingHelper,
      IValueFactory<Value> factory)
      : base(lifetime, logger, (DebuggerSession<Value>) session, (IRuntimeEventsManager) runtimeEventsManager, debuggingHelper)
    {
      myLifetime = lifetime;
      mySession = session;
      mySoftHotReloadOperations = softHotReloadOperations;
      myRuntimeEventsManager = runtimeEventsManager;
      myFactory = factory;
    }

    public bool HandleBreakpoint(BreakpointEvent request)
    {
      if (myAlreadyProcessed)
        return request.Request == myRequest;
      bool flag = DoHandleBreakpoint(request);
      if (flag)
        mySoftHotReloadOperations.OnStart(mySession.Options.HotReload.Id);
      myAlreadyProcessed = flag;
      return flag;
    }

    private bool DoHandleBreakpoint(BreakpointEvent request)
    {
      if (!mySession.Options.HotReload.IsEnabled)
        return false;
      MethodMirror methodMirror = myEntryPointMethod;
      if (methodMirror == null)
        return false;
      Func<IStackFrame, bool> func = myOnBreakpoint;
      if (func == null)
        return false;
      // Methods are compared by mirror id, not by name, so overloads are told apart.
      if (request.Method.Id != methodMirror.Id)
      {
        ILoggerEx.Info(Logger, "Received break event, but for another method: " + request.Method.Name + ". Skip");
        return false;
      }
      if (request.Request != myRequest)
      {
        ILoggerEx.Info(Logger, "Received unexpected break event request for method: " + request.Method.Name + ". Skip");
        return false;
      }
      ILoggerEx.Info(Logger, "Received expected entry point breakpoint");
      IStackFrame topFrame = mySession.ThreadsManager.GetThread(request.Thread)?.CallStack.TopFrame;
      if (topFrame == null)
        return false;
      var evaluationOptions = mySession.Options.EvaluationOptions;
      try
      {
        // A false result or a thrown exception from the callback stops the agent start, and the
        // breakpoint is not claimed.
        if (!func(topFrame))
          return false;
      }
      catch (Exception ex)
      {
        ILoggerEx.Error(Logger,ex, "Failed to process breakpoint");
        return false;
      }

      string fullName = typeof(LanraRio.HotReloadAgent).FullName.NotNull("typeof(HotReloadAgent).FullName");
      TypeMirror[] array = TypeMirrorUtil.ForceGetTypesForName(mySession.AppDomainsManager, fullName, true, true).ToArray();
      var typeMirror = array.FirstOrDefault();
      if (typeMirror == null)
      {
        ILoggerEx.Error(Logger, "Could not find " + fullName + " type in runtime.");
        return false;
      }

      // Several matching types are only logged; the first one found is still used.
      if (array.Length != 1)
        ILoggerEx.Error(Logger, string.Format("{0} types count == {1}.", fullName, array.Length));
      try
      {
        var port = myFactory.CreatePrimitive(topFrame, evaluationOptions, mySession.Options.HotReload.Port);
        var hostAddresses = myFactory.CreateString(topFrame, evaluationOptions, mySession.Options.HotReload.HostAddresses);

        // Resolves the agent type for the frame's app domain and calls the method chosen by
        // ourCreateMethodSelector with a cloned option set whose evaluation timeout is 10000; a
        // null result counts as failure.
        if (mySession.TypeUniverse.GetReifiedType(IStackFrameEx.GetAppDomainId(topFrame), Mono.Debugging.Soft.MetadataLite.SoftMetadataLite.MirrorsToLite.ToLite(typeMirror)).CallStaticMethod(topFrame, evaluationOptions.CloneWith(x =>
        {
          x.EvaluationTimeout = 10000;
        }), ourCreateMethodSelector, port, hostAddresses) == null)
        {
          ILoggerEx.Error(Logger, "Failed to initialize " + fullName);
          return false;
        }
      }
      catch (Exception ex)
      {
        // An exception here is logged, but execution falls through to return true, so the
        // breakpoint is still treated as handled.
        ILoggerEx.Error(Logger, ex, "Failed to create initialize HotReloadAgent");
      }
      return true;
    }

    protected override void SetEntryPoint(
      EntryPoint entryPoint,
      Func<IStackFrame, bool> onBreakpoint)
    {
      VirtualMachine virtualMachine = mySession.VirtualMachine;
      // Type-load events are filtered to the entry type's name, so the handler below sees mainly
      // that type.
      TypeLoadEventRequest newRequest = virtualMachine.CreateTypeLoadRequest();
      (string type, string methodName, IReadOnlyList<string> parameters) = entryPoint;
      newRequest.TypeNameFilter = global::Debugger.Common.Utils.CollectionUtil.WrapInArray(type);
      newRequest.Enable();
      // Returning true from this handler ends the subscription; false keeps it listening until the
      // lifetime ends.
      myRuntimeEventsManager.TypeLoaded.AdviseUntil(myLifetime, (Func<TypeMirror, bool>) (typeMirror =>
      {
        if (typeMirror.FullName != type)
          return false;
        // The type-load request is disabled as soon as the type appears, even if no method matches
        // afterwards.
        newRequest.Disable();
        ILoggerEx.Info(Logger, "Received type load even for type: " + type);
        foreach (MethodMirror method in typeMirror.GetMethods())
        {
          if (!(method.Name != methodName))
          {
            JetHashSet<string> jetHashSet = method.GetParameters().Select<ParameterInfoMirror, string>((Func<ParameterInfoMirror, string>) (x => x.ParameterType.FullName)).ToJetHashSet<string>();
            // Matching is set-based: each expected parameter type must occur among the method's
            // parameter types, with count and order ignored. For example, expected [System.String]
            // accepts a method (System.String, System.Int32).
            if (parameters.Any<string>((Func<string, bool>) (x => !jetHashSet.Contains(x))))
            {
              string str1 = StringUtil.Join(parameters, ", ");
              string str2 = StringUtil.Join(jetHashSet, ", ");
              ILoggerEx.Info(Logger, "Found method with name: " + methodName + ", but incorrect parameters. Expected: " + str1 + ", Actual: " + str2);
            }
            else
            {
              myEntryPointMethod = method;
              myOnBreakpoint = onBreakpoint;
              // Offset 0 places the breakpoint on the method's first instruction, so it is hit on
              // entry.
              myRequest = mySession.VirtualMachine.CreateBreakpointRequest(method, 0L);
              myRequest.Enable();
              ILoggerEx.Info(Logger, string.Format("Found method for EntryPoint: {0}. Breakpoint inserted", entryPoint));
              return true;
            }
          }
        }
        return false;
      }));
    }

    protected override IEnumerable<string> GetAssembliesToLoad()
    {
      // Yields the agent's dependency assemblies first, then the assembly that contains the agent
      // type itself.
      foreach (var dependencyAssembly in LanraRio.HotReloadAgent.GetDependencyAssemblies())
      {
        yield return dependencyAssembly;
      }

      yield return typeof(LanraRio.HotReloadAgent).Assembly.Location;
    }

    /// <summary>
    /// Picks a method named Create with exactly two parameters, an Int32 and then a String,
    /// matching the port and host-addresses arguments.
    /// </summary>
    private static readonly Func<IMetadataMethodLite, bool> ourCreateMethodSelector = (Func<IMetadataMethodLite, bool>) (ml =>
    {
      if (ml.Name != "Create" || ml.Parameters.Length != 2 || !ml.Parameters[0].Type.IsInt32())
        return false;
      return ml.Parameters[1].Type.IsString();
    });
  }
}
