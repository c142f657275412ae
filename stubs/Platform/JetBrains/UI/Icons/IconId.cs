// Stand-in for the vendor platform's IconId: the id of an icon of the IDE.
namespace JetBrains.UI.Icons
{
  public abstract class IconId
  {
  }
}
