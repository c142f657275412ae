/*
 * Adapts the VB automatic completion strategy for identifiers: it accepts any file and text
 * control, and reads the character before the caret directly from the document text.
 */
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.VB.CodeCompletion.Settings;
using JetBrains.MelbeTra.Features.Intellisense.VB.CodeCompletion.Strategies;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.Completion.Strategies.VB
{
  [SolutionComponent]
  public class RiderVBAutomaticStrategyOnIdentifier : VBAutomaticStrategyOnIdentifier
  {
    public RiderVBAutomaticStrategyOnIdentifier(VBIntellisenseManager vbIntellisenseManager,
                                                ISettingsStore settingsStore)
      : base(vbIntellisenseManager, settingsStore)
    {
    }

    /// <summary>
    /// Returning true means neither the file nor the text control can exclude this strategy.
    /// </summary>
    public override bool AcceptsFile(IFile file, ITextControl textControl)
    {
      return true;
    }

    /// <summary>
    /// Returns null at the document start; otherwise reads the one-character range ending at the
    /// caret, e.g. caret offset 5 reads the range 4..5.
    /// </summary>
    protected override char? GetPrevChar(ITextControl textControl)
    {
      var offset = textControl.Caret.Position.Value.ToDocOffset(); // this offset is after the letter
      if (offset <= DocOffset.O)
        return null;

      return textControl.Document.GetText(offset.Minus1().RangeOfLength(1))[0];
    }
  }
}
