// Stand-in for the vendor platform's LayerKind: the kinds of settings layers that the IDE shows.

namespace JetBrains.Application.Settings.UserInterface
{
  public enum LayerKind
  {
    ApplicationGlobal,
    ApplicationSolution,
    SolutionShared,
    SolutionPersonal
  }
}
