// Stand-in for the vendor platform's FolderChooserViewModel: a chooser of a folder of a simple options page.
using System.Windows.Input;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class FolderChooserViewModel : PathChooserViewModel
  {
    public FolderChooserViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText buttonText, JetBrains.UI.RichText.RichText resetButtonText,
      ICommand resetCommand) : base(lifetime, buttonText, resetButtonText, resetCommand)
    {
    }
  }
}
