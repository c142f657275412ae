// Stand-in for the vendor platform's XAML language of the code model.

namespace JetBrains.MelbeTra.Psi.Xaml
{
  public class XamlLanguage : KnownLanguage
  {
    public static readonly XamlLanguage Instance = new XamlLanguage();
    protected XamlLanguage() : base("XAML") { }
  }
}
