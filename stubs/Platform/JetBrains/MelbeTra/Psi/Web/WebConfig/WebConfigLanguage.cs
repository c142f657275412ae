// Stand-in for the vendor platform's web configuration files' language of the code model.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Web.WebConfig
{
  public class WebConfigLanguage : KnownLanguage
  {
    public static readonly WebConfigLanguage Instance = new WebConfigLanguage();
    protected WebConfigLanguage() : base("WEBCONFIG") { }
  }
}
