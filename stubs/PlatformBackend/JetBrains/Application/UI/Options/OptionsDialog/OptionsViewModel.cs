// Stand-in for the vendor platform's view model of the options: the tree of pages and the page
// that a request selects.
using JetBrains.DataFlow;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsViewModel
  {
    public OptionsViewModel(OptionPagesTree tree) => OptionPagesTree = tree;

    public OptionPagesTree OptionPagesTree { get; }
    public IProperty<OptionPagesTreeElement> SelectPageRequested { get; } = new Property<OptionPagesTreeElement>("SelectPageRequested");
  }
}
