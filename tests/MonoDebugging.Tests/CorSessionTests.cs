using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using JetBrains.Util;
using Autofac;
using Mono.Debugging.Autofac.AssembliesProviders;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Win32;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.ExternalProviders;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.MetadataLite;
using Mono.Debugging.Win32.RuntimeInvocation;
using Mono.Debugging.Win32.RazorPathResolution;
using Mono.Debugging.Win32.Snapshot;
using Mono.Debugging.Win32.Steppers;
using Mono.Debugging.Win32.Steppers.Impl;
using Mono.Debugging.Win32.Sos;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Values;
using Xunit;

// The CLR debugger's session as the core creates it for its debugger type: the components its frames, values and types go through.
public sealed class CorSessionTests
{
  private sealed class Assemblies : IInjectableAssembliesProvider
  {
    public ISet<Assembly> GetAssemblies() => new HashSet<Assembly> { typeof(DebuggerSession<>).Assembly, typeof(CorDebuggerSession).Assembly };
  }

  // What the host hands in: the expression ranges, the source hashes, the Razor paths and the output assemblies of the IDE's solution.
  private sealed class Host : IExpressionRangeProvider, ISourceHashCheckerProvider, IRazorFilePathResolverManager, IOutputAssembliesProvider
  {
    public IOutputAssembliesInfo CachedOutputAssembliesInfo => null;
    public Task<IOutputAssembliesInfo> GetOutputAssemblies() => Task.FromResult<IOutputAssembliesInfo>(null);
    public Task<IOutputAssembliesInfo> GetOutputAssemblies(System.TimeSpan timeout) => GetOutputAssemblies();

    public string TryResolveRazorFilePath(string generatedFilePath) => null;

    public Task<IReadOnlyList<ExpressionCallSite>> GetExpressionListForRangeAsync(string filePath, int startLine, int startColumn, int endLine, int endColumn) =>
      Task.FromResult<IReadOnlyList<ExpressionCallSite>>(null);

    public bool CheckHash(VirtualFileSystemPath path, byte[] checksum) => false;
  }

  [Fact]
  public void SessionCreatesTheTypeUniverseFrameAdaptersSosHostInvocatorAndBreakpointHandlers()
  {
    using var session = (CorDebuggerSession)DebuggerSessionFactory.Create<ICorValue>(
      new DebuggerSessionOptions(new EvaluationOptions()), typeof(CoreClrDebuggerType), new Assemblies(),
      builder => builder.RegisterInstance(new Host()).As<IExpressionRangeProvider>().As<ISourceHashCheckerProvider>().As<IRazorFilePathResolverManager>()
        .As<IOutputAssembliesProvider>());

    var universe = Assert.IsType<CorTypeUniverse>(session.TypeUniverse);
    Assert.Same(session, universe.Session);
    Assert.IsType<CorFramePhysicalAdapterFactory>(session.GetComponent<IFramePhysicalAdapterFactory<ICorFrame>>());
    Assert.Same(session.SosHost, session.GetComponent<SosHost>());
    Assert.NotNull(session.GetComponent<UnreachableFrameValuePresenter>());
    Assert.IsType<CorValueServices>(universe.ValueServices);
    Assert.IsType<CorValueFactory>(universe.ValueServices.ValueFactory);
    Assert.IsType<CorRuntimeInvocator>(session.GetComponent<IRuntimeInvocator<ICorValue>>());
    Assert.Contains(session.GetComponent<IEnumerable<IEarlyBreakpointHandler>>(), x => x is ReturnValueManager);
    Assert.Contains(session.GetComponent<IEnumerable<Mono.Debugging.Evaluation.IExpressionEvaluator<ICorValue>>>(),
      x => x is Mono.Debugging.Win32.Evaluation.TreeVisitor.CorNRefactoryExpressionEvaluator);
    // A breakpoint hit asks every handler, the hot-reload manager among them; its components need the evaluation's result holder.
    Assert.Contains(session.GetComponent<IEnumerable<IBreakpointHandler>>(), x => x is Mono.Debugging.Win32.HotReload.CorHotReloadManager);
    // A step into first de-optimizes the methods the line calls; a smart step into is decided by its handler after each step.
    Assert.Contains(session.Stepper.Listeners, x => x is DeOptimizeCallingMethodStepListener);
    Assert.Contains(session.Stepper.Handlers, x => x is CorSmartStepIntoHandler);
    // The tasks view reads the tasks through the heap view, which needs the debuggee's process.
    Assert.False(session.GetComponent<Mono.Debugging.Win32.TasksView.CorTasksView>().IsSupported);
  }

  // In a mixed-mode session the native debugger's requests are answered by the helper command of their kind.
  [Fact]
  public void NativeDebuggersRequestIsAnsweredByTheCommandOfItsKind()
  {
    using var session = (CorDebuggerSession)DebuggerSessionFactory.Create<ICorValue>(
      new DebuggerSessionOptions(new EvaluationOptions()), typeof(CoreClrDebuggerType), new Assemblies(),
      builder => builder.RegisterInstance(new Host()).As<IExpressionRangeProvider>().As<ISourceHashCheckerProvider>().As<IRazorFilePathResolverManager>()
        .As<IOutputAssembliesProvider>());
    var channel = session.GetComponent<Mono.Debugging.Win32.MixedMode.MemoryMapperManager>();

    channel.OnRequest(new Mono.Debugging.Win32.MixedMode.LLDBCommands.DotnetDebuggerRequest.SetThreadState
      { ThreadsToResume = new ulong[] { 7 }, ThreadsToSuspend = new ulong[0] });

    Assert.Equal(true, channel.Answer);
  }
}
