// Stand-in for the vendor platform's PsiSymbolsThemedIcons: the icons of the code model's symbols
// (the icons a caller names are added here as it comes in).
namespace JetBrains.MelbeTra.Psi.Resources
{
  public static class PsiSymbolsThemedIcons
  {
  }
}
