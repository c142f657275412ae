// Stand-in for the vendor platform's IIconHost: the icons of the IDE.

namespace JetBrains.IDE.UI
{
  public interface IIconHost
  {
  }
}
