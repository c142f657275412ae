// Stand-in for the vendor platform's UnknownLanguage: the language of a file that no known language claims.
namespace JetBrains.MelbeTra.Psi
{
  public class UnknownLanguage : PsiLanguageType
  {
    public static readonly UnknownLanguage Instance = new UnknownLanguage();
    protected UnknownLanguage() : base("UNKNOWN") { }
  }
}
