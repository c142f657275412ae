// Stand-in for the vendor platform's tree of options pages: the pages of the running product, by id.
using System.Linq;
using JetBrains.IDE.UI.Options;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionPagesTree
  {
    private readonly OptionsPagesHost myPagesHost;

    public OptionPagesTree(OptionsPagesHost pagesHost) => myPagesHost = pagesHost;

    /// <summary>The element of the page of the id, null when the product has no such page.</summary>
    public OptionPagesTreeElement GetElementByID(string id) => myPagesHost.PageIds.Contains(id) ? new OptionPagesTreeElement(id) : null;
  }
}
