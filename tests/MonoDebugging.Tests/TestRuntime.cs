/*
 * TestSession puts the test runtime's backend parts into a DebuggerSession container as
 * singletons, then adds the calling test's own registrations. A test calls
 * TestThreadsManager.Start to create a thread from method frames and gets back the session's
 * thread object. That thread's call stack comes from TestThreadShimsFactory, whose adapter reads
 * the TestThread's frame list. Each frame's physical adapter comes from TestFrameAdapterFactory.
 * TestMethods finds the methods to use as frames, looking first in the core library and then in
 * this assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Debugger.Common.Ranges;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Async.Parser;
using Mono.Debugging.Autofac;
using Mono.Debugging.Autofac.AssembliesProviders;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Tools;
using TypeSystem;

// A small runtime for the tests: its frames are methods read from real assemblies, a thread is a
// list of them (top first), and values are test objects. It plays the parts a debugger backend
// hands the core library: the frame adapters, the frame classifier, the threads.

public sealed class TestValue
{
  /// <summary>
  /// Wraps one debuggee object, which here is just a CLR object of the test process; null stands
  /// for a null reference.
  /// </summary>
  public TestValue(object value) => Value = value;
  public object Value { get; }
}

/// <summary>
/// Frames are listed top first, and Id is set by TestThreadsManager.Start.
/// </summary>
public sealed record TestThread(long Id, IReadOnlyList<IMetadataMethodLite> Frames);

public sealed class TestSession : DebuggerSession<TestValue>
{
  /// <summary>
  /// The test's registrations run last, so with Autofac a service a test registers again replaces
  /// the default registered here.
  /// </summary>
  public TestSession(Action<ContainerBuilder> registerRuntimeParts)
    : base(new DebuggerSessionOptions(new EvaluationOptions()), null, new AssembliesProvider(), builder =>
    {
      builder.Register(_ => TestFramesClassifier.Create()).As<IAsyncFramesClassifier>().SingleInstance();
      builder.RegisterType<TestFrameAdapterFactory>().As<IFramePhysicalAdapterFactory<IMetadataMethodLite>>().SingleInstance();
      builder.RegisterType<TestThreadShimsFactory>().As<IThreadShimsFactory<TestThread>>().SingleInstance();
      builder.RegisterType<TestThreadsManager>().AsSelf().As<IThreadsManager<TestThread>>().SingleInstance();
      registerRuntimeParts(builder);
    })
  {
  }

  /// <summary>
  /// The universe is a session component, so every lookup gets the same cached instance.
  /// </summary>
  public override ITypeUniverse TypeUniverse => GetComponent<TestTypeUniverse>();

  private sealed class AssembliesProvider : IInjectableAssembliesProvider
  {
    /// <summary>
    /// The session takes its components from these two assemblies: the one holding DebuggerSession
    /// and this test assembly.
    /// </summary>
    public ISet<Assembly> GetAssemblies() => new HashSet<Assembly> { typeof(DebuggerSession<>).Assembly, typeof(TestSession).Assembly };
  }
}

/// <summary>Methods by "Namespace.Type.Method" from the runtime's core library and this test assembly.</summary>
public static class TestMethods
{
  /// <summary>
  /// One shared loader, so each assembly is read once for the whole test run.
  /// </summary>
  private static readonly MetadataLoader ourLoader = new();
  private static readonly IMetadataAssembly ourCorLib = ourLoader.LoadFrom(FileSystemPath.Parse(typeof(object).Assembly.Location));
  private static readonly IMetadataAssembly ourTests = ourLoader.LoadFrom(FileSystemPath.Parse(typeof(TestMethods).Assembly.Location));

  /// <summary>
  /// Looks for the type in the core library first and uses this test assembly only when the name
  /// does not resolve there. A negative parameter count accepts any overload. For example,
  /// ("System.Threading.Tasks.Task", "Wait", 0) picks the parameterless Wait. First throws if
  /// nothing matches.
  /// </summary>
  public static IMetadataMethodLite Get(string typeName, string methodName, int parameters = -1)
  {
    var type = ourCorLib.GetTypeInfoFromQualifiedName(typeName, true) is { IsResolved: true } corLibType
      ? corLibType
      : ourTests.GetTypeInfoFromQualifiedName(typeName, true);
    return type.GetMethods().First(x => x.Name == methodName && (parameters < 0 || x.Parameters.Length == parameters)).ToLite();
  }

  /// <summary>
  /// Uses the same two-step lookup as Get, and returns the type as a class type.
  /// </summary>
  public static IMetadataTypeLite Type(string typeName) =>
    (ourCorLib.GetTypeInfoFromQualifiedName(typeName, true) is { IsResolved: true } corLibType ? corLibType : ourTests.GetTypeInfoFromQualifiedName(typeName, true))
    .ToClassType().ToLite();
}

/// <summary>Tells the runtime's async infrastructure frames by the method they run, as a backend does.</summary>
public class TestFramesClassifier : DispatchProxy
{
  /// <summary>
  /// Keys are the names of the IAsyncFramesClassifier methods; each value is the type and method
  /// that make a frame answer true.
  /// </summary>
  private static readonly Dictionary<string, (string Type, string Method)> ourKinds = new()
  {
    ["IsWait"] = ("System.Threading.Tasks.Task", "Wait"),
    ["IsInternalWaitCore"] = ("System.Threading.Tasks.Task", "InternalWaitCore"),
    ["IsSpinThenBlockingWait"] = ("System.Threading.Tasks.Task", "SpinThenBlockingWait"),
    ["IsManualResetEventSlimWait"] = ("System.Threading.ManualResetEventSlim", "Wait"),
    ["IsAsyncStateMachineKickoff"] = ("System.Runtime.CompilerServices.AsyncMethodBuilderCore", "Start"),
  };

  /// <summary>
  /// DispatchProxy routes every call on the returned IAsyncFramesClassifier to Invoke.
  /// </summary>
  public static IAsyncFramesClassifier Create() => DispatchProxy.Create<IAsyncFramesClassifier, TestFramesClassifier>();

  protected override object Invoke(MethodInfo targetMethod, object[] args)
  {
    // Only calls whose single argument is a frame with a known method are classified; every other
    // call returns false.
    if (args is [IStackFrameInternal frame] && frame.PhysicalAdapter.Method is { } method)
    {
      // A state-machine step is any MoveNext on a type that implements IAsyncStateMachine,
      // whatever the type's name.
      if (targetMethod.Name == "IsStateMachineMoveNext")
        return method.Name == "MoveNext" && method.OwnerType.GetInterfaces().Any(x => x.FullName == "System.Runtime.CompilerServices.IAsyncStateMachine");
      // Both type and method must match. A frame in Task.Wait is true for IsWait, but a frame in
      // ManualResetEventSlim.Wait is true only for IsManualResetEventSlimWait.
      return ourKinds.TryGetValue(targetMethod.Name, out var kind) && method.OwnerType.FullName == kind.Type && method.Name == kind.Method;
    }

    return false;
  }
}

public sealed class TestFrameAdapterFactory : IFramePhysicalAdapterFactory<IMetadataMethodLite>
{
  /// <summary>
  /// A test frame's Frame is its metadata method, so the adapter needs nothing else.
  /// </summary>
  public IFramePhysicalAdapter CreateAdapter(IStackFrame<IMetadataMethodLite> frame) => new TestFrameAdapter(frame.Frame);

  private sealed class TestFrameAdapter : IFramePhysicalAdapter<TestValue>
  {
    public TestFrameAdapter(IMetadataMethodLite method) => Method = method;

    public IMetadataMethodLite Method { get; }
    public IModuleInfo ModuleInfo => null;
    public int IP => 0;
    public int LocalVariableCount => 0;
    /// <summary>
    /// Reports the method's parameter count while GetArguments yields nothing. Values for test
    /// frames come from TestFrameValuesProvider instead.
    /// </summary>
    public int ArgumentCount => Method.Parameters.Length;
    public ulong AppDomainId => 1;
    public bool IsManaged => true;
    public IReadOnlyList<IReifiedType> TypeGenericArguments => Array.Empty<IReifiedType>();
    public IReadOnlyList<IReifiedType> MethodGenericArguments => Array.Empty<IReifiedType>();
    public IReifiedType ContainingType => null;
    public IEnumerable<IValueReference<TestValue>> GetArguments() => Array.Empty<IValueReference<TestValue>>();
    public IEnumerable<IValueReference<TestValue>> GetLocalVariables() => Array.Empty<IValueReference<TestValue>>();
    public IEnumerable<IValueReference<TestValue>> GetCompilerGeneratedVariables() => Array.Empty<IValueReference<TestValue>>();
    public IValueReference<TestValue> GetThis() => null;
    public bool ScopeMatchesCurrentIP(int fieldScopeIndex0Based) => true;
    /// <summary>
    /// The non-generic interface members forward to the typed ones, so both views give the same
    /// empty sequences.
    /// </summary>
    IEnumerable<IValueReference> IFramePhysicalAdapter.GetArguments() => GetArguments();
    IEnumerable<IValueReference> IFramePhysicalAdapter.GetLocalVariables() => GetLocalVariables();
    IEnumerable<IValueReference> IFramePhysicalAdapter.GetCompilerGeneratedVariables() => GetCompilerGeneratedVariables();
    IValueReference IFramePhysicalAdapter.GetThis() => GetThis();
  }
}

public sealed class TestThreadShimsFactory : IThreadShimsFactory<TestThread>
{
  private readonly IDebuggerSessionInternal mySession;
  private readonly IStackFrameServicesFacade<IMetadataMethodLite> myFrameServices;

  public TestThreadShimsFactory(IDebuggerSessionInternal session, IStackFrameServicesFacade<IMetadataMethodLite> frameServices)
  {
    mySession = session;
    myFrameServices = frameServices;
  }

  /// <summary>
  /// Each session thread gets its own adapter. The call stack below shares the session and frame
  /// services, which are injected once.
  /// </summary>
  public IThreadPhysicalAdapter CreatePhysicalAdapter(IThread<TestThread> thread) => new Adapter(thread);

  public ICallStack CreateCallStack(IThread<TestThread> thread) => new CallStack<TestThread, IMetadataMethodLite>(thread, mySession, myFrameServices);

  private sealed class Adapter : IThreadPhysicalAdapter, IFrameEnumerator<IMetadataMethodLite>
  {
    // The thread is read when asked for: the adapter is made while the thread itself is.
    private readonly IThread<TestThread> myThread;

    public Adapter(IThread<TestThread> thread) => myThread = thread;

    public long GetId() => myThread.Thread.Id;
    public string GetName() => "Test thread " + myThread.Thread.Id;
    public System.Threading.ThreadState GetState() => System.Threading.ThreadState.Running;
    public IValueReference GetActiveExceptionReference() => null;
    /// <summary>
    /// Frames are handed back exactly as the thread lists them, top first.
    /// </summary>
    public IReadOnlyList<IMetadataMethodLite> EnumerateFrames() => myThread.Thread.Frames;
    /// <summary>
    /// Null for a thread started with no frames.
    /// </summary>
    public IMetadataMethodLite GetTopFrame() => myThread.Thread.Frames.FirstOrDefault();
  }
}

public sealed class TestThreadsManager : ThreadsManager<TestThread>
{
  /// <summary>
  /// Threads in the order they were started; the base class enumerates them through
  /// GetEngineThreads.
  /// </summary>
  private readonly List<TestThread> myThreads = new();

  public TestThreadsManager(IThreadShimsFactory<TestThread> threadShimsFactory, IDebuggerSessionInternal session) : base(threadShimsFactory, session)
  {
  }

  public IThread<TestThread> Start(params IMetadataMethodLite[] framesTopFirst)
  {
    // Ids count from 1 in start order, so the first thread is "Test thread 1".
    var thread = new TestThread(myThreads.Count + 1, framesTopFirst);
    myThreads.Add(thread);
    // Hands back the base manager's wrapper for the new engine thread, not the TestThread itself.
    return GetThread(thread);
  }

  /// <summary>
  /// A set, so freezing the same thread twice leaves one entry and a single unfreeze clears it.
  /// </summary>
  private readonly HashSet<TestThread> myFrozen = new();

  /// <summary>
  /// Every resume and run-state hook is a no-op because no real debuggee runs.
  /// </summary>
  public override void SetOtherThreadsToRunState(TestThread thread) { }
  // Like the CLR debugging API's, a thread counts as suspended while the debugger keeps it frozen.
  public override bool IsThreadSuspended(TestThread thread) => myFrozen.Contains(thread);
  public override bool CanFreezeThreads() => true;
  public override void SetThreadFrozen(TestThread thread, bool frozen)
  {
    if (frozen) myFrozen.Add(thread);
    else myFrozen.Remove(thread);
  }
  protected override IReadOnlyList<TestThread> GetEngineThreads() => myThreads;
  protected override void ContinueAllThreads() { }
  protected override void Continue() { }
  protected override void ContinueSingleThread(IThread<TestThread> threadToResume) { }
}
