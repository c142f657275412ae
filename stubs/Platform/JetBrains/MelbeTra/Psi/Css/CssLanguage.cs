// Stand-in for the vendor platform's CSS language of the code model.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Css
{
  public class CssLanguage : KnownLanguage
  {
    public static readonly CssLanguage Instance = new CssLanguage();
    protected CssLanguage() : base("CSS") { }
  }
}
