// Stand-in for the vendor platform's HTML language of the code model.

namespace JetBrains.MelbeTra.Psi.Html
{
  public class HtmlLanguage : KnownLanguage
  {
    public static readonly HtmlLanguage Instance = new HtmlLanguage();
    protected HtmlLanguage() : base("HTML") { }
  }
}
