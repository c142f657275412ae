// Stand-in for the vendor platform's IInjectorProviderInLiterals: puts code of another language (its injection's id) into the string literals of a target language.

namespace JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi
{
  public interface IInjectorProviderInLiterals
  {
    string ProvidedInjectionID { get; }
    IInjectionTarget Target { get; }
  }
}
