// Stand-in for the vendor platform's resource files' (resx) language of the code model.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Resx
{
  public class ResxLanguage : KnownLanguage
  {
    public static readonly ResxLanguage Instance = new ResxLanguage();
    protected ResxLanguage() : base("RESX") { }
  }
}
