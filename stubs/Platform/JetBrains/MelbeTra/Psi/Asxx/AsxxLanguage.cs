// Stand-in for the vendor platform's language of ASP.NET handlers.

namespace JetBrains.MelbeTra.Psi.Asxx
{
  public class AsxxLanguage : KnownLanguage
  {
    public static readonly AsxxLanguage Instance = new AsxxLanguage();
    protected AsxxLanguage() : base("ASXX") { }
  }
}
