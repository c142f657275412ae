// Stand-in for the vendor platform's SolutionBuilderRequestSilentMode: whether a build shows itself.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum SolutionBuilderRequestSilentMode
  {
    None,
    Silent,
    /// <summary>The build shows nothing but writes its log.</summary>
    LogOnly,
    /// <summary>The build shows nothing.</summary>
    SilentMode
  }
}
