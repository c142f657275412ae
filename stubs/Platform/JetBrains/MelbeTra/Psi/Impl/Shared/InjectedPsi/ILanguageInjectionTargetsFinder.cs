// Stand-in for the vendor platform's ILanguageInjectionTargetsFinder: finds the places of a file where code of a language is expected (annotated ones).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi
{
  public interface ILanguageInjectionTargetsFinder
  {
    void Find(IFile file, ILanguageInjectionTargetConsumer consumer);
  }
}
