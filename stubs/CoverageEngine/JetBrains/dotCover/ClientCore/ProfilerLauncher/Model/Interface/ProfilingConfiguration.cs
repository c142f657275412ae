// Stand-in for the coverage core's profiling configuration: the program to start under coverage
// and how the session runs.
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Factories;

namespace JetBrains.dotCover.ClientCore.ProfilerLauncher.Model.Interface
{
  public class ProfilingConfiguration
  {
    public ProfilingConfiguration(ConfigurationContext context) { Context = context; }

    public ConfigurationContext Context { get; }
    public string Executable { get; private set; }
    public string Arguments { get; private set; }
    public string WorkingDirectory { get; private set; }
    public ControlKind ControlKind { get; private set; }
    public string SnapshotFolder { get; private set; }
    public bool DebugAllowed { get; private set; }
    public CoverageFilterSet Filters { get; private set; } = new CoverageFilterSet(null, null);
    public AttributeFilterSet AttributeFilters { get; private set; } = new AttributeFilterSet(null);
    public CoreConfiguration? CoreConfiguration { get; private set; }

    /// <summary>The game editor's executable and arguments, and its working folder (null: this process's).</summary>
    public void SetUnityArgument(string executable, string arguments, string workingDirectory)
    {
      Executable = executable;
      Arguments = arguments;
      WorkingDirectory = workingDirectory;
    }

    /// <summary>The program to start, its arguments and its working folder (null: this process's).</summary>
    public void SetProcessArgument(string executable, string arguments, string workingDirectory)
    {
      Executable = executable;
      Arguments = arguments;
      WorkingDirectory = string.IsNullOrEmpty(workingDirectory) ? null : workingDirectory;
    }

    /// <summary>The kind of control, and the folder that snapshots go to (null: the session's own).</summary>
    public void SetControlKindSettings(ControlKind kind, string snapshotFolder)
    {
      ControlKind = kind;
      SnapshotFolder = snapshotFolder;
    }

    public void SetDebugAllowed(bool allowed) => DebugAllowed = allowed;
    public void SetFilters(CoverageFilterSet filters) => Filters = filters ?? new CoverageFilterSet(null, null);
    public void SetAttributeFilters(AttributeFilterSet filters) => AttributeFilters = filters ?? new AttributeFilterSet(null);
    public void SetCoreConfiguration(CoreConfiguration configuration) => CoreConfiguration = configuration;
  }
}
