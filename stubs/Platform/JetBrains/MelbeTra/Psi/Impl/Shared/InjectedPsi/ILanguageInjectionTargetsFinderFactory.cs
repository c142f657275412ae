// Stand-in for the vendor platform's ILanguageInjectionTargetsFinderFactory: a language's finder of injection targets.

namespace JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi
{
  public interface ILanguageInjectionTargetsFinderFactory
  {
    ILanguageInjectionTargetsFinder CreateAnnotationTargetsFinder();
  }
}
