// Stand-in for the vendor platform's properties of a combo box's item handed to its presenter (the
// callers read none).
namespace JetBrains.IDE.UI.Extensions
{
  public class ComboItemProperties
  {
  }
}
