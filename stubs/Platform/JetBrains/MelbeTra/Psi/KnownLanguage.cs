// Stand-in for the vendor platform's KnownLanguage: a language that the platform supports.
namespace JetBrains.MelbeTra.Psi
{
  public abstract class KnownLanguage : PsiLanguageType
  {
    protected KnownLanguage(string name) : base(name) { }

    /// <summary>Any language: what is presented is not of one.</summary>
    public static readonly PsiLanguageType ANY = UnknownLanguage.Instance;
  }
}
