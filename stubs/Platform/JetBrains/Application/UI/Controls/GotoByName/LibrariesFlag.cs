// Stand-in for the vendor platform's LibrariesFlag: whether a search by name also looks in libraries.

namespace JetBrains.Application.UI.Controls.GotoByName
{
  public enum LibrariesFlag
  {
    SolutionOnly,
    SolutionAndLibraries
  }
}
