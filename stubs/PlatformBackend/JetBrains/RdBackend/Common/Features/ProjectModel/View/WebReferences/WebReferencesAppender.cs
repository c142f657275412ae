// Stand-in for the vendor platform's WebReferencesAppender: once the solution is open, shows under
// each project that has WCF web references (folders of its "Connected Services" or "Service
// References" folder that record one) the folder of its references, each reference and its files.
using System.IO;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.WebReferences
{
  [SolutionComponent]
  public class WebReferencesAppender
  {
    private static readonly string[] ourReferencesFolders = { "Connected Services", "Service References" };

    public WebReferencesAppender(Lifetime lifetime, ISolution solution, SolutionsManager solutionsManager, ProjectModelViewHost viewHost)
    {
      solutionsManager.RealSolution.Advise(lifetime, opened =>
      {
        if (opened != solution) return;
        foreach (var project in viewHost.Projects.ToList())
        {
          var references = ourReferencesFolders
            .Select(name => project.GetNotLinkedSubFolder(name))
            .Where(folder => folder != null)
            .SelectMany(folder => Directory.EnumerateDirectories(folder.Location.FullPath))
            .Select(path => (IProjectFolder)new ProjectFolderImpl(project, VirtualFileSystemPath.Parse(path, project.Location.InteractionContext)))
            .Where(WebReferencesUtils.IsWebReferenceFolder)
            .ToList();
          if (references.Count == 0) continue;
          var referencesFolder = new WebReferenceFolderView(project);
          viewHost.AddItem(referencesFolder, project);
          foreach (var folder in references)
          {
            var reference = new WebReferenceView(folder);
            viewHost.AddItem(reference, referencesFolder);
            foreach (var item in folder.GetSubItems())
              viewHost.AddItem(new WebReferenceItemView(item), reference);
          }
        }
      });
    }
  }
}
