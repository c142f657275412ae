/*
 * A solution-level component implementing IConfigureFormattingDialogProvider that keeps the code
 * style settings model and shell dispatcher passed to its constructor. Two virtual hooks let
 * subclasses change how the dialog is set up: this class shows check boxes and does not present
 * save-as-comment as a layer.
 */
using JetBrains.Annotations;
using JetBrains.Application.Environment;
using JetBrains.Application.I18n;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels;
using JetBrains.MelbeTra.Intentions.Formatting;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Settings.OptionsPage;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [SolutionComponent]
  public class RiderConfigureFormattingDialogProvider : IConfigureFormattingDialogProvider
  {
    private readonly CodeStyleSettingsModel myCodeStyleSettingsModel;
    private readonly ShellRdDispatcher myDispatcher;

    public RiderConfigureFormattingDialogProvider(CodeStyleSettingsModel codeStyleSettingsModel, ShellRdDispatcher dispatcher)
    {
      myCodeStyleSettingsModel = codeStyleSettingsModel;
      myDispatcher = dispatcher;
    }

    /// <summary>
    /// Default is true; a subclass can override this to return false.
    /// </summary>
    protected virtual bool ShouldShowCheckBoxes() => true;

    /// <summary>
    /// Default is false; a subclass can override this to return true.
    /// </summary>
    protected virtual bool ShouldPresentSaveAsCommentAsLayer() => false;
  }

}
