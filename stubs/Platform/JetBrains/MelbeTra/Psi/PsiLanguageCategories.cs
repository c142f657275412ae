// Stand-in for the vendor platform's PsiLanguageCategories: which of a file's trees are meant.
using System;

namespace JetBrains.MelbeTra.Psi
{
  [Flags]
  public enum PsiLanguageCategories
  {
    None = 0,
    Primary = 1,
    Dominant = 2,
    Injected = 4,
    All = Primary | Dominant | Injected
  }
}
