// Stand-in for the vendor platform's KnownLanguage: a language that the platform supports.
namespace JetBrains.MelbeTra.Psi
{
  public abstract class KnownLanguage : PsiLanguageType
  {
    protected KnownLanguage(string name) : base(name) { }
  }
}
