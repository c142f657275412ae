// Stand-in for the vendor platform's language of Razor.

namespace JetBrains.MelbeTra.Psi.Razor
{
  public class RazorLanguage : KnownLanguage
  {
    public static readonly RazorLanguage Instance = new RazorLanguage();
    protected RazorLanguage() : base("RAZOR") { }
  }
}
