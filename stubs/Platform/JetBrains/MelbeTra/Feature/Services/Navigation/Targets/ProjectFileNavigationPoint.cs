// Stand-in for the vendor platform's ProjectFileNavigationPoint: a file of the solution, which
// navigation opens in an editor.
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Targets
{
  public class ProjectFileNavigationPoint : INavigationPoint
  {
    public ProjectFileNavigationPoint(IProjectFile projectFile) { ProjectFile = projectFile; }

    public IProjectFile ProjectFile { get; }

    public Task<bool> Navigate(NavigationOptions options) =>
      Task.FromResult(ProjectFile.GetSolution().GetComponent<IEditorManager>().OpenProjectFile(ProjectFile, new OpenFileOptions(options.Activate, options.TabOptions)) != null);

    /// <summary>
    /// This stub shows no icon, unlike the platform, which shows the file's icon.
    /// </summary>
    public IconId GetPresentationImage() => null;
    public RichText GetPresentationText() => new RichText(ProjectFile.Name);
    public RichText GetSecondaryPresentationText() => RichText.Empty;
  }
}
