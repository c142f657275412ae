// Stand-in for the vendor platform's PsiSharedComponentAttribute: a component of the shell that the
// code model's solutions share.
using JetBrains.Application;
using JetBrains.Application.Parts;

namespace JetBrains.MelbeTra.Psi
{
  public sealed class PsiSharedComponentAttribute : ShellComponentAttribute
  {
    public PsiSharedComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
