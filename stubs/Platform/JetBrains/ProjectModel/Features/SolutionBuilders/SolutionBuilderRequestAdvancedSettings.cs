// Stand-in for the vendor platform's advanced settings of a build request. The stand-in's build
// host builds every request out of the IDE's process with the SDK and asks no questions, so it keeps
// the settings without acting on them, but for the MSBuild properties that it adds.
using System.Collections.Generic;
using System.Linq;
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class SolutionBuilderRequestAdvancedSettings
  {
    public SolutionBuilderRequestAdvancedSettings(ISolutionToolset toolset, bool showToolsetOutput, bool rebuildDependencies, string customArguments,
      bool unquoteMetaCharsFilenames, LoggerVerbosityLevel outputVerbosityLevel, bool promptForErrors, bool useVisualShellService, bool runOutOfProcess)
    {
      OutputVerbosityLevel = outputVerbosityLevel;
      RunOutOfProcess = runOutOfProcess;
    }

    /// <summary>The settings of a build that adds the MSBuild properties to those of the projects.</summary>
    public SolutionBuilderRequestAdvancedSettings(ISolutionToolset toolset = null, bool showToolsetOutput = false, bool rebuildDependencies = false,
      IEnumerable<GlobalProperty> additionalMsBuildMetaProperties = null, bool unquoteMetaCharsFilenames = false,
      LoggerVerbosityLevel outputVerbosityLevel = LoggerVerbosityLevel.Normal, bool promptForErrors = false, bool useVisualShellService = false,
      bool runOutOfProcess = true, bool buildWholeSolution = false)
    {
      AdditionalMsBuildMetaProperties = additionalMsBuildMetaProperties?.ToList() ?? new List<GlobalProperty>();
      OutputVerbosityLevel = outputVerbosityLevel;
      RunOutOfProcess = runOutOfProcess;
      BuildWholeSolution = buildWholeSolution;
    }

    /// <summary>The settings of a build by the given version of the build tool, of the whole solution or of its projects.</summary>
    public SolutionBuilderRequestAdvancedSettings(JetBrains.Util.Version2 buildToolVersion, bool showToolsetOutput, bool rebuildDependencies,
      string customArguments, bool buildWholeSolution)
    {
      OutputVerbosityLevel = LoggerVerbosityLevel.Normal;
      BuildWholeSolution = buildWholeSolution;
    }

    public bool BuildWholeSolution { get; }
    public LoggerVerbosityLevel OutputVerbosityLevel { get; }
    public bool RunOutOfProcess { get; }
    public IReadOnlyList<GlobalProperty> AdditionalMsBuildMetaProperties { get; } = new List<GlobalProperty>();
  }
}
