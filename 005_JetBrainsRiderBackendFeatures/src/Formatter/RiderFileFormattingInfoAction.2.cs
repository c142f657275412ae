/*
 * Adds a menu action that opens a non-modal code-style configuration dialog for the source file in
 * the current data context. Update enables the action only when a source file is present. Execute
 * reads the file and the solution again and builds a window model from solution components. It
 * then points the model at the file's primary language under a read lock and builds the dialog
 * from the model. The nested model gives its base a stub tab-settings service, so that the base
 * gets fixed values in place of Visual Studio tab settings.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.MelbeTra.Feature.Services.EditorConfig;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.EditorConfig;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action("RiderFileFormattingInfo", typeof(Strings), "ShowCodeStyleConfigurationActionText")]
  public class RiderFileFormattingInfoAction : IExecutableAction
  {
        public class RiderFileFormattingInfoWindowModel : FileFormattingInfoWindowModelBase
        {
            public RiderFileFormattingInfoWindowModel(Lifetime lifetime, ISolution solution, IConfigFileService configFileService,
                IShellLocks threading, ISettingsStore settingsStore, [NotNull] IIndentAutodetectService indentAutodetectService) 
                : base(lifetime, solution, configFileService, threading, settingsStore, indentAutodetectService, new DummyVsTabSettingsService())
            {
            }

            public class DummyVsTabSettingsService : IVsTabSettingsService
            {
                /// <summary>
                /// Returns a new property on each call that always holds the fixed values false, 4,
                /// 4, whatever the language; the property is bound to the caller's lifetime.
                /// </summary>
                public IProperty<GlobalFormatSettings> GetVsLangSettings(Lifetime lifetime, PsiLanguageType psiLanguage)
                {
                    return new Property<GlobalFormatSettings>(lifetime, nameof(RiderFileFormattingInfoWindowModel),
                        new GlobalFormatSettings(false, 4, 4));
                }
            }
        }

        public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            // Only the source file is checked here; a missing solution is caught in Execute.
            return context.GetData(PsiDataConstants.SOURCE_FILE) != null;
        }

        public void Execute(IDataContext context, DelegateExecute nextExecute)
        {
            var sourceFile = context.GetData(PsiDataConstants.SOURCE_FILE);
            var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
            // If either is missing, the action ends silently and shows no dialog.
            if (sourceFile == null || solution == null)
                return;
                        // The model and anything it subscribes to are bound to the lifetime that
                        // the dialog host passes into this lambda.
                        context.GetComponent<IDialogHost>().Show(lifetime =>
            {
                var model = new RiderFileFormattingInfoWindowModel(lifetime, solution,
                    solution.GetComponent<IConfigFileService>(), solution.GetComponent<IShellLocks>(),
                    solution.GetComponent<ISettingsStore>(), solution.GetComponent<IIndentAutodetectService>());
                // Reading PSI data needs the read lock; the lock is released before the dialog is
                // built.
                using (ReadLockCookie.Create())
                    model.ChangeSourceFile(sourceFile, sourceFile.PrimaryPsiLanguage);
                // The dialog is non-modal and has only a close box; its OK and Cancel buttons are
                // tied to the same lifetime as the model.
                return FileFormattingInfoBeControl.CreateFileFormattingInfoControl(model, lifetime).GetDialog(
                        Strings.CodeStyleConfiguration_Caption, nameof(RiderFileFormattingInfoAction), modality: DialogModality.NonModal,
                        persistenceMode: DialogLayoutPersistenceMode.Unique, controlBox: BeDialogControlBox.CloseOnly)
                    .WithOkButton(lifetime).WithCancelButton(lifetime);
            });
    }
  }
}
