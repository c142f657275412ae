/*
 * Creates code style preview view models by wrapping document text or description text in small
 * Rider-specific models. The constructor only forwards its dependencies to the base factory, and
 * these overrides ignore the solution, settings store and preparator arguments. Every text is
 * converted from CRLF to LF line endings before it is wrapped.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.Application.UI.WindowManagement;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FileTypes;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
  [OptionsComponent]
  public class RiderCodeStylePreviewViewModelFactory : CodeStylePreviewViewModelFactory
  {
    public RiderCodeStylePreviewViewModelFactory(Lifetime lifetime, [NotNull] IShellLocks locks, [NotNull] WindowFrame windowFrame,
      [NotNull] IProjectFileTypeServices projectFileTypeServices, [NotNull] ITextControlManager textControlManager)
      : base(lifetime, locks, windowFrame, projectFileTypeServices, textControlManager)
    {
    }

    public override IAutomation CreateCodePreview(ISolution solution, IDocument document, CodeFormatterPreview previewData,
      IContextBoundSettingsStore boundSettingsStore, CodePreviewPreparator preparator)
    {
      // Only "\r\n" pairs are replaced: "a\r\nb" becomes "a\nb", while a lone "\r" is kept.
      return new RiderCodePreviewViewModel(document.GetText().Replace("\r\n", "\n"));
    }

    public override IAutomation CreateDiffPreview(ISolution solution, IDocument inputDocument, IDocument outputDocument, CodeFormatterPreview previewData,
      IContextBoundSettingsStore boundSettingsStore, CodePreviewPreparator preparator)
    {
      // Both sides are normalized the same way, so the two texts compare with identical line
      // endings.
      return new RiderDiffPreviewViewModel(inputDocument.GetText().Replace("\r\n", "\n"), outputDocument.GetText().Replace("\r\n", "\n"));
    }

    public override IAutomation CreateDescriptionPreview(CodeFormatterPreview previewData)
    {
      return new RiderDescriptionPreviewViewModel(previewData.Text.Replace("\r\n", "\n").NON_LOCALIZABLE());
    }

    public override IAutomation CreateNonePreview()
    {
      // Used when there is nothing to preview; the model carries no data.
      return new RiderNonePreviewViewModel();
    }
  }
}
