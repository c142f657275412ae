// Stand-in for the vendor platform's PsiSymbolIconThemeAspect: the families of the code symbols'
// icons.
using JetBrains.Application.Icons;

namespace JetBrains.MelbeTra.Feature.Services.SymbolIcons
{
  public static class PsiSymbolIconThemeAspect
  {
    public static readonly IconThemeAspect SymbolsVs11Gray = new IconThemeAspect("Symbols", 1, "Vs11Gray");
    public static readonly IconThemeAspect SymbolsVs11GrayDark = new IconThemeAspect("Symbols", 1, "Vs11GrayDark");
  }
}
