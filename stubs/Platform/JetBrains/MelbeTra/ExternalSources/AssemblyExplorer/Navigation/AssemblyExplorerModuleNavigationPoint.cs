// Stand-in for the vendor platform's AssemblyExplorerModuleNavigationPoint: a node of the assembly
// explorer, which navigation selects in the explorer.
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Navigation
{
  /// <summary>
  /// Navigates by having the solution's assembly explorer manager select the node, then reports
  /// success; presents no icon.
  /// </summary>
  public class AssemblyExplorerModuleNavigationPoint : INavigationPoint
  {
    private readonly ISolution mySolution;

    public AssemblyExplorerModuleNavigationPoint(ISolution solution, TreeModelNode node)
    {
      mySolution = solution;
      Node = node;
    }

    public TreeModelNode Node { get; }

    public Task<bool> Navigate(NavigationOptions options)
    {
      mySolution.GetComponent<IAssemblyExplorerManager>().NavigateToTreeModelNode(Node, options.Activate);
      return Task.FromResult(true);
    }

    public IconId GetPresentationImage() => null;
    public RichText GetPresentationText() => new RichText(Node.DataValue?.ToString());
    public RichText GetSecondaryPresentationText() => RichText.Empty;
  }
}
