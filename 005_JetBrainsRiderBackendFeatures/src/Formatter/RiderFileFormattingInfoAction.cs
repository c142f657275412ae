/*
 * A menu action that opens a code style configuration dialog for the source file in the current
 * data context. Update enables the action only when a source file is present. Execute also needs a
 * solution. It builds a window model from solution components within the dialog host's lifetime,
 * and points the model at the file's primary PSI language under a read lock. It then wraps the
 * resulting control in a dialog with OK and Cancel buttons. The nested window model passes a fixed
 * IVsTabSettingsService to its base.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.EditorConfig;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.EditorConfig;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [ActionAttribute("RiderFileFormattingInfo", typeof(Strings), "ShowCodeStyleConfigurationActionText")]
  public class RiderFileFormattingInfoAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return context.GetData(PsiDataConstants.SOURCE_FILE) != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var file = context.GetData(PsiDataConstants.SOURCE_FILE);
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      
      // Update checked only the source file, so the solution may still be missing here; in that
      // case the action silently does nothing.
      if(file == null || solution == null)
        return;

      // The window model and control are created inside the callback so they share the dialog's
      // lifetime and end with it.
      context.GetComponent<IDialogHost>().Show(lifetime =>
      {
        var windowModel = new RiderFileFormattingInfoWindowModel(lifetime, solution, 
                            solution.GetComponent<IConfigFileService>(),
                            solution.GetComponent<IShellLocks>(),
                            solution.GetComponent<ISettingsStore>(),
                            solution.GetComponent<IIndentAutodetectService>());

        // The read lock is held only while ChangeSourceFile runs and is released when the cookie
        // is disposed.
        using (ReadLockCookie.Create())
          windowModel.ChangeSourceFile(file, file.PrimaryPsiLanguage);

        return FileFormattingInfoBeControl.CreateFileFormattingInfoControl(windowModel, lifetime)
          .GetDialog(Strings.CodeStyleConfiguration_Caption, "RiderFileFormattingInfoAction")
          .WithOkButton(lifetime)
          .WithCancelButton(lifetime);
      });
    }

    
    public class RiderFileFormattingInfoWindowModel : FileFormattingInfoWindowModelBase
    {
      public RiderFileFormattingInfoWindowModel(Lifetime lifetime, ISolution solution, IConfigFileService configFileService, IShellLocks threading, ISettingsStore settingsStore,
        [NotNull] IIndentAutodetectService indentAutodetectService)
        : base(lifetime, solution, configFileService, threading, settingsStore, indentAutodetectService, new DummyVsTabSettingsService())
      {
      }

      public class DummyVsTabSettingsService : IVsTabSettingsService
      {
        public IProperty<GlobalFormatSettings> GetVsLangSettings(Lifetime lifetime, PsiLanguageType psiLanguage)
        {
          // Every language gets the same values, tab stop 4 and indentation size 4, in a new
          // property bound to the caller's lifetime.
          return new Property<GlobalFormatSettings>(lifetime, nameof(RiderFileFormattingInfoWindowModel), new GlobalFormatSettings(tabStop: 4, identationSize: 4));
        }
      }
    }
  }
}
