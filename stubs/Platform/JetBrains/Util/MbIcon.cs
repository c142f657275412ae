// Stand-in for the vendor platform's MbIcon: the icon of a message box (no caller names one).
namespace JetBrains.Util
{
  public enum MbIcon : uint
  {
  }
}
