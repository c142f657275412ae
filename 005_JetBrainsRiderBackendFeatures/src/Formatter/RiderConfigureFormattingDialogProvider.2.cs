/*
 * Supplies the configure-formatting dialog for a solution. As a solution component, it receives
 * the code-style settings model and the shell dispatcher through its constructor and keeps both.
 * Two virtual switches set how the dialog looks, and subclasses may override them.
 */
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels;
using JetBrains.MelbeTra.Intentions.Formatting;
using JetBrains.MelbeTra.Psi.CSharp.OptionPages;
using JetBrains.MelbeTra.Psi.CSharp.OptionPages.ViewModels;
using JetBrains.MelbeTra.Psi.CSharp.Settings;
using JetBrains.MelbeTra.Psi.CSharp.Settings.CodeStyle.LineBreaks;
using JetBrains.MelbeTra.Psi.OptionPages;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [SolutionComponent]
  public class RiderConfigureFormattingDialogProvider : IConfigureFormattingDialogProvider
  {
    /// <summary>
    /// Code-style settings model given at construction; it is read by no member in this class.
    /// </summary>
    private readonly CodeStyleSettingsModel myCodeStyleSettingsModel;
    /// <summary>
    /// Shell dispatcher given at construction; it is read by no member in this class.
    /// </summary>
    private readonly ShellRdDispatcher myDispatcher;

    public RiderConfigureFormattingDialogProvider(CodeStyleSettingsModel codeStyleSettingsModel,
      ShellRdDispatcher dispatcher)
    {
      myCodeStyleSettingsModel = codeStyleSettingsModel;
      myDispatcher = dispatcher;
    }

    /// <summary>
    /// Defaults to true, so check boxes are shown.
    /// </summary>
    protected virtual bool ShouldShowCheckBoxes()
    {
      return true;
    }

    /// <summary>
    /// Defaults to false, so saving as a comment is not offered as a settings layer.
    /// </summary>
    protected virtual bool ShouldPresentSaveAsCommentAsLayer()
    {
      return false;
    }
  }
}
