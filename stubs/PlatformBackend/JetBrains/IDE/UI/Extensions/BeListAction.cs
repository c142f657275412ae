// Stand-in for the vendor platform's BeListAction: a toolbar button of a list that acts on its
// chosen item.
namespace JetBrains.IDE.UI.Extensions
{
  public enum BeListAction
  {
    Remove
  }
}
