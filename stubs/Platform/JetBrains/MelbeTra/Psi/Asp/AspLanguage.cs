// Stand-in for the vendor platform's language of ASP.NET pages.

namespace JetBrains.MelbeTra.Psi.Asp
{
  public class AspLanguage : KnownLanguage
  {
    public static readonly AspLanguage Instance = new AspLanguage();
    protected AspLanguage() : base("ASP") { }
  }
}
