// Stand-in for the vendor platform's SolutionBuilderRequestSilentMode: whether a build shows itself.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum SolutionBuilderRequestSilentMode
  {
    None,
    Silent
  }
}
