// Stand-in for the vendor platform's view model of an options dialog: its options.
namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsDialogViewModel
  {
    public OptionsDialogViewModel(OptionPagesTree tree) => Options = new OptionsViewModel(tree);

    public OptionsViewModel Options { get; }
  }
}
