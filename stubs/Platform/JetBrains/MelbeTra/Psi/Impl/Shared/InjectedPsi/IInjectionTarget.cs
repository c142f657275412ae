// Stand-in for the vendor platform's target of an injection: the language whose literals it looks in.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi
{
  public interface IInjectionTarget
  {
    PsiLanguageType Language { get; }
  }
}
