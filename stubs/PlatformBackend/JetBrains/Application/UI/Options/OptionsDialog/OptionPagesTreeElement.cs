// Stand-in for the vendor platform's element of the tree of options pages.
namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionPagesTreeElement
  {
    public OptionPagesTreeElement(string id) => Id = id;

    public string Id { get; }
  }
}
