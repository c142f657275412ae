// Stand-in for the vendor platform's BeButtonStyle: how the IDE draws a button that the backend makes.
namespace JetBrains.IDE.UI.Extensions
{
  public enum BeButtonStyle
  {
    DEFAULT
  }
}
