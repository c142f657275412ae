// Stand-in for the vendor platform's PsiIconManager: the icons of the code model's elements (a host).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Psi
{
  [ShellComponent]
  public class PsiIconManager
  {
  }
}
