// Stand-in for the vendor platform's AssemblyExplorerNavigationUtil: finds the assembly explorer's
// node of a compiled element's declaration and navigates to it. The code model's stand-in holds no
// compiled elements, so no declaration is one.
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Navigation
{
  public static class AssemblyExplorerNavigationUtil
  {
    public static bool LocateAndNavigateToNode(IDeclaration declaration, ISolution solution, bool transferFocus) => false;
  }
}
