// Stand-in for the vendor platform's VBAutomaticStrategyOnIdentifier: opens the completion of VB
// when a letter is typed where an identifier starts (not after a letter or digit).
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.VB.CodeCompletion.Settings;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Features.Intellisense.VB.CodeCompletion.Strategies
{
  public abstract class VBAutomaticStrategyOnIdentifier
  {
    protected VBAutomaticStrategyOnIdentifier(VBIntellisenseManager vbIntellisenseManager, ISettingsStore settingsStore)
    {
    }

    public abstract bool AcceptsFile(IFile file, ITextControl textControl);

    /// <summary>The character before the typed one, or null.</summary>
    protected abstract char? GetPrevChar(ITextControl textControl);

    /// <summary>Whether typing in the editor starts the completion: in a file it accepts, at the start of an identifier.</summary>
    public bool ProcessTyping(IFile file, ITextControl textControl)
    {
      if (!AcceptsFile(file, textControl)) return false;
      var previous = GetPrevChar(textControl);
      return previous == null || !(char.IsLetterOrDigit(previous.Value) || previous == '_');
    }
  }
}
