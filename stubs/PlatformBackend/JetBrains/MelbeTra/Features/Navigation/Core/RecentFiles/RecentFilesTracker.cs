// Stand-in for the vendor platform's RecentFilesTracker: the files the user opened last, in the
// order they were opened, but those an ignore provider leaves out, while it is enabled.
using JetBrains.Application.CommandProcessing;
using JetBrains.Application.Threading;
using JetBrains.Application.changes;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Settings;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel.Tasks;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Features.Navigation.Core.RecentFiles
{
  public class RecentFilesTracker
  {
    private readonly List<IProjectFile> myFiles = new List<IProjectFile>();
    private readonly IReadOnlyList<IRecentFilesIgnoreProvider> myIgnoreProviders;

    public RecentFilesTracker(Lifetime lifetime, ISolution solution, DocumentManager documentManager, ChangeManager changeManager,
      ICommandProcessor commandProcessor, ITextControlManager textControlManager, IShellLocks shellLocks,
      ProjectModelElementPointerManager pointerManager, IPsiConfiguration configuration, IEnumerable<IRecentFilesIgnoreProvider> ignoreProviders,
      ISolutionLoadTasksScheduler scheduler, NavigationSettings settings)
    {
      myIgnoreProviders = ignoreProviders.ToList();
    }

    public virtual bool IsEnabled => true;

    public IReadOnlyList<IProjectFile> Files
    {
      get { lock (myFiles) return myFiles.ToList(); }
    }

    /// <summary>Counts the file as the last opened one.</summary>
    public void FileOpened(IProjectFile file)
    {
      if (!IsEnabled || myIgnoreProviders.Any(provider => provider.IsIgnored(file))) return;
      lock (myFiles)
      {
        myFiles.Remove(file);
        myFiles.Insert(0, file);
      }
    }
  }
}
