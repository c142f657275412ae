// Stand-in for the vendor platform's GenericIconThemeAspect: the gray families of the shell's icons.
namespace JetBrains.Application.Icons
{
  public static class GenericIconThemeAspect
  {
    public static readonly IconThemeAspect Gray = new IconThemeAspect("Generic", 1, "Gray");
    public static readonly IconThemeAspect GrayDark = new IconThemeAspect("Generic", 1, "GrayDark");
  }
}
