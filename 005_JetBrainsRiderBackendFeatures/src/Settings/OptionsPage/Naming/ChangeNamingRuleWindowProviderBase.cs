/*
 * Opens the naming settings page from a naming rule. Each subclass fixes the language type and the
 * options page id. IsApplicable checks an element's presentation language against that type.
 * ShowSettingsDialog finds the solution's options dialog owner and shows the page by its id.
 */
using JetBrains.Annotations;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.UI.Automation;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Intentions.Options;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Naming;
using JetBrains.MelbeTra.Psi.Naming.Settings;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Naming
{
  public abstract class ChangeNamingRuleWindowProviderBase<TLanguage>
    : IChangeNamingRuleWindowProvider
    where TLanguage : PsiLanguageType
  {
    [NotNull] private readonly ILogger myLogger;
    /// <summary>
    /// Id of the options page to open; each subclass passes its own through the constructor.
    /// </summary>
    [NotNull] private readonly string myPageId;

    protected ChangeNamingRuleWindowProviderBase([NotNull] ILogger logger, [NotNull] string pageId)
    {
      myLogger = logger;
      myPageId = pageId;
    }

    public bool IsApplicable(IDeclaredElement declaredElement)
    {
      // This is a type test, so subclasses of TLanguage match as well.
      return declaredElement.PresentationLanguage is TLanguage;
    }

    public void ShowSettingsDialog(string ruleName, NamingPolicy policyToChange,
      IDeclaredElement declaredElement, IPsiSourceFile psiSourceFile, ITextControl textControl,
      NamingManager namingManager, IUIApplicationSimple uiApplicationSimple, ISolution solution)
    {
      var optionsDialogOwner = solution.TryGetComponent<IOptionsDialogViewOwner>();
      // If the solution has no dialog owner, the failure is logged and no dialog is shown.
      if (optionsDialogOwner == null)
      {
        myLogger.Error($"{nameof(optionsDialogOwner)} == null");
        return;
      }

      // The page opens application-modal, and Logger.Catch keeps an exception thrown while showing
      // the dialog from reaching the caller.
      Logger.Catch(() => optionsDialogOwner.Show(WindowModality.Application, myPageId));
    }
  }
}
