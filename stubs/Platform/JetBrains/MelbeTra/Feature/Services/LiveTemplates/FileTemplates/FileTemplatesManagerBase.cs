// Stand-in for the vendor platform's FileTemplatesManagerBase: makes files from file templates in the folders of projects;
// a product adds each file in its own way.
using System.Collections.Generic;
using JetBrains.Application.changes;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Support;
using JetBrains.MelbeTra.LiveTemplates.FileTemplates;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates
{
  public abstract class FileTemplatesManagerBase : FileTemplatesManager
  {
    protected FileTemplatesManagerBase(Lifetime lifetime, IActionManager actionManager, TemplateScopeManager scopeManager,
      LiveTemplates.LiveTemplatesManager liveTemplatesManager, IEnumerable<IScopeCategoryUIProvider> scopeCategoryUIProviders,
      IEnumerable<IFileTemplatesSupport> fileTemplateSupporters, ISettingsStore settingsStore, StoredTemplatesProvider storedTemplatesProvider,
      ChangeManager changeManager, IEnumerable<ISectionFilenameSelector> fileNameSelectors, BulbMenuComponent bulbMenuComponent,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext, IShellLocks locks)
    {
      StoredTemplatesProvider = storedTemplatesProvider;
      LiveTemplatesManager = liveTemplatesManager;
    }

    protected LiveTemplates.LiveTemplatesManager LiveTemplatesManager { get; }

    protected StoredTemplatesProvider StoredTemplatesProvider { get; }

    protected override StoredTemplatesProvider Templates => StoredTemplatesProvider;

    /// <summary>Adds the file of the template's text, in the form that the live templates' manager gives it.</summary>
    protected override IProjectFile CreateFile(string fileNameNoExtension, string text, FileCreationParameters parameters, ProjectFolderWithLocation targetFolder, IFileCreationContext context) =>
      AddFile(fileNameNoExtension, LiveTemplatesManager.Normalize(text, null), parameters, targetFolder, context);

    /// <summary>Adds the file of the text to the folder (the name without its extension).</summary>
    protected abstract IProjectFile AddFile(string fileNameNoExtension, string text, FileCreationParameters parameters, ProjectFolderWithLocation targetFolder, IFileCreationContext context);
  }
}
