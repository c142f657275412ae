// Stand-in for the vendor platform's regular expressions' language of the code model.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.RegExp.BaseLanguage
{
  public class RegexBaseLanguage : KnownLanguage
  {
    public static readonly RegexBaseLanguage Instance = new RegexBaseLanguage();
    protected RegexBaseLanguage() : base("REGEX") { }
  }
}
