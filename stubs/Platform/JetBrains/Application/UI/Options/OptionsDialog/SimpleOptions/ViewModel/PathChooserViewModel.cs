// Stand-in for the vendor platform's PathChooserViewModel: a file chooser of a simple options page,
// its path (and whether the text is one), its button and the command that resets the path.
using System.Collections.Generic;
using System.Windows.Input;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class PathChooserViewModel : OptionEntityPrimitive
  {
    public PathChooserViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText buttonText, JetBrains.UI.RichText.RichText resetButtonText,
      ICommand resetCommand) : base(lifetime)
    {
      ButtonText = buttonText;
      ResetButtonText = resetButtonText;
      ResetCommand = resetCommand;
      Path = new Property<string>(lifetime, "Path");
      TextIsValid = new Property<bool>(lifetime, "TextIsValid", true);
      ToolTipText = new Property<string>(lifetime, "ToolTipText");
    }

    public JetBrains.UI.RichText.RichText ButtonText { get; }
    public JetBrains.UI.RichText.RichText ResetButtonText { get; }
    public ICommand ResetCommand { get; }
    public bool CanReset => ResetCommand != null;
    public IProperty<string> Path { get; }
    public IProperty<bool> TextIsValid { get; }
    public IProperty<string> ToolTipText { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() { yield return new OptionsPageKeyword(ButtonText?.Text); }
  }
}
