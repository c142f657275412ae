// Stand-in for the vendor platform's BeListAddAction: the toolbar button of a list that adds an item.
namespace JetBrains.IDE.UI.Extensions
{
  public enum BeListAddAction
  {
    Add
  }
}
