// Stand-in for the vendor platform's ILanguageInjectionTargetConsumer: takes the places where code of a language is expected.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi
{
  public interface ILanguageInjectionTargetConsumer
  {
    void Consume(ITreeNode languageInjectionTarget, string injectedLanguage, string prefix, string suffix);
  }
}
