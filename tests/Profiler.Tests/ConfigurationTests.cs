/*
 * Checks two things about profiling configurations: that an entry written by
 * ConfigurationConverter.Serialize comes back whole through From, and which session node types the
 * Unix configuration trees list for each runtime. The round trip rebuilds each part from a stored
 * type name through the private Resurrector. That resolver knows only the four concrete types this
 * test writes, so the stored names and the resurrector have to agree.
 */
using System;
using System.Linq;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Configuration.HostParameters;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Configurations;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.HostParameters;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Profiler.Windows.Options;
using JetBrains.Rider.Model;
using Xunit;
using ControlKind = JetBrains.Profiler.Windows.Options.ControlKind;

public class ConfigurationTests
{
  // A stored configuration (template, id, name and the profiling configuration) reads back as it
  // was written.
  [Fact]
  public void ConfigurationEntryReadsBackFromItsStoredForm()
  {
    var template = Guid.NewGuid();
    var id = Guid.NewGuid();
    var entry = new ConfigurationEntry(template, id, "Tracing with children", new ProfileConfiguration
    {
      Info = new PerformanceInfo { MeasureType = MeasureType.Tracing, MeterKind = MeterKind.CallstackDepth, EnableJitInlining = true },
      Argument = new StandaloneArgument { ProfileChildProcesses = true },
      CoreOptions = new CoreOptions { ControlKind = ControlKind.Api },
      HostParameters = new LocalHostParameters()
    });

    // From asks the Resurrector for an empty object for each stored type name, so every value
    // asserted below has to come from the serialized form itself.
    var read = new ConfigurationConverter(new Resurrector()).From(ConfigurationConverter.Serialize(entry));

    Assert.Equal(template, read.TemplateId.Id);
    Assert.Equal(id, read.ConfigurationId.Id);
    Assert.Equal("Tracing with children", read.Name.Value);
    var info = Assert.IsType<PerformanceInfo>(read.Configuration.Info);
    Assert.Equal(MeasureType.Tracing, info.MeasureType);
    Assert.Equal(MeterKind.CallstackDepth, info.MeterKind);
    Assert.True(info.EnableJitInlining);
    Assert.True(Assert.IsType<StandaloneArgument>(read.Configuration.Argument).ProfileChildProcesses);
    Assert.Equal(ControlKind.Api, Assert.IsType<CoreOptions>(read.Configuration.CoreOptions).ControlKind);
    Assert.IsType<LocalHostParameters>(read.Configuration.HostParameters);
  }

  // On Linux and macOS, .NET is profiled by sampling, experimental sampling, tracing or timeline,
  // but its unit tests have no timeline; Mono's timeline offers only the start options there.
  [Fact]
  public void UnixConfigurationTreeOffersTheSessionsOfEachRuntime()
  {
    // Assert.Equal compares the sequences in order, so this also checks the order of the .NET
    // profile's children, not just which ones there are.
    var profile = new ProfileUnix().ChildrenDict[Runtime.NetFramework].Children.Select(n => n.GetType()).ToList();
    Assert.Equal(new[] { typeof(SamplingUnix), typeof(SamplingUnixExperimental), typeof(TracingUnix), typeof(TimelineUnix) }, profile);
    var tests = new UnitTestsUnix().ChildrenDict[Runtime.NetFramework].Children.Select(n => n.GetType()).ToList();
    Assert.DoesNotContain(typeof(TimelineUnix), tests);

    // Assert.Single requires Mono's profile tree to have exactly one child, the timeline; that
    // child's own children are compared only when the test is not running on Windows.
    var monoTimeline = Assert.Single(new ProfileUnix().GetValueSafe(Runtime.Mono).Children);
    if (!OperatingSystem.IsWindows())
      Assert.Equal(new[] { typeof(StartMode), typeof(ProfileChildProcesses) }, monoTimeline.Children.Select(n => n.GetType()));
  }

  /// <summary>
  /// Each factory accepts only the nameof of the one type the test stores for that part and throws
  /// ArgumentException for any other name; host options throw for every name.
  /// </summary>
  private sealed class Resurrector : IHostXmlResurrector
  {
    public IHostParameters CreateEmptyHostParametersFrom(string name) => name == nameof(LocalHostParameters) ? new LocalHostParameters() : throw new ArgumentException(name);
    public IArgument CreateEmptyArgumentFrom(string name) => name == nameof(StandaloneArgument) ? new StandaloneArgument() : throw new ArgumentException(name);
    public IInfo CreateEmptyInfoFrom(string name) => name == nameof(PerformanceInfo) ? new PerformanceInfo() : throw new ArgumentException(name);
    public ICoreOptions CreateEmptyCoreOptionsFrom(string name) => name == nameof(CoreOptions) ? new CoreOptions() : throw new ArgumentException(name);
    public IHostOptions CreateEmptyHostOptionsFrom(string name) => throw new ArgumentException(name);
  }
}
