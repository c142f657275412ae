// Stand-in for the vendor platform's ISingleFileCustomTool: a code generator of single files (a
// project item's custom tool, by the names of its "Generator" metadata or the extensions of its
// files), which writes the files it generates.
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools
{
  public interface ISingleFileCustomTool
  {
    string Name { get; }

    /// <summary>The name of the action that runs the tool; null where it is not offered.</summary>
    string ActionName { get; }

    IconId Icon { get; }

    /// <summary>The "Generator" metadata values that name the tool.</summary>
    string[] CustomTools { get; }

    /// <summary>The extensions of the files that the tool runs on with no metadata.</summary>
    string[] Extensions { get; }

    string[] Keywords { get; }
    bool IsEnabled { get; }
    bool IsApplicable(IProjectFile projectFile);
    ISingleFileCustomToolExecutionResult Execute(IProjectFile projectFile);
  }
}
