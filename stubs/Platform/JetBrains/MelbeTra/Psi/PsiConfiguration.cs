// Stand-in for the vendor platform's settings of the code model (nothing that the stand-in's code model reads).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Psi
{
  [ShellComponent]
  public class PsiConfiguration : IPsiConfiguration
  {
  }
}
