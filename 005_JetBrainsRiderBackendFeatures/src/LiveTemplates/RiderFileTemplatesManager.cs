/*
 * Creates project files from file templates inside a solution transaction for the shell-level file
 * template manager. The constructor only forwards its services to FileTemplatesManagerBase, adding
 * the action manager's lock object as one more argument. The base class calls the AddFile override
 * when a template's text is ready to become a file in the target folder.
 */
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.Progress;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Support;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.LiveTemplates.FileTemplates;
using JetBrains.Util;
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
    /// <summary>
    /// Registered as a shell component, so one instance serves every solution opened in the shell.
    /// </summary>
    [ShellComponent]
    public class RiderFileTemplatesManager : FileTemplatesManagerBase
    {
        /// <summary>
        /// All wiring lives in the base class; actionManager.Locks comes from the same action
        /// manager that is passed earlier in the list.
        /// </summary>
        public RiderFileTemplatesManager(
          Lifetime lifetime,
          IActionManager actionManager,
          TemplateScopeManager scopeManager,
          JetBrains.MelbeTra.Feature.Services.LiveTemplates.LiveTemplates.LiveTemplatesManager liveTemplatesManager,
          IEnumerable<IScopeCategoryUIProvider> scopeCategoryUIProviders,
          IEnumerable<IFileTemplatesSupport> fileTemplateSupporters,
          ISettingsStore settingsStore,
          StoredTemplatesProvider storedTemplatesProvider,
          ChangeManager changeManager,
          IEnumerable<ISectionFilenameSelector> fileNameSelectors,
          BulbMenuComponent bulbMenuComponent,
          IMainWindowPopupWindowContext mainWindowPopupWindowContext)
          : base(lifetime, actionManager, scopeManager, liveTemplatesManager, scopeCategoryUIProviders,
                fileTemplateSupporters, settingsStore, storedTemplatesProvider, changeManager, fileNameSelectors,
                bulbMenuComponent, mainWindowPopupWindowContext,
                actionManager.Locks)
        {
        }

        /// <summary>
        /// Adds the generated text as a new file named from fileNameNoExtension under targetFolder,
        /// and returns the resulting project file.
        /// </summary>
        protected override IProjectFile AddFile(
          string fileNameNoExtension,
          string text,
          FileCreationParameters parameters,
          ProjectFolderWithLocation targetFolder,
          IFileCreationContext context)
        {
            // The project model change is made inside a transaction on the folder's solution,
            // labelled "Create new file", with no progress reporting.
            using (targetFolder.Solution.CreateTransactionCookie(DefaultAction.None, "Create new file",
                NullProgressIndicator.Instance))
            {
                // The using block disposes the transaction cookie even when AddFileOrThrow throws,
                // so a failed creation does not leave the transaction open.
                return AddNewItemHelper.AddFileOrThrow(targetFolder, fileNameNoExtension, text, parameters, context);
            }
        }
    }
}
