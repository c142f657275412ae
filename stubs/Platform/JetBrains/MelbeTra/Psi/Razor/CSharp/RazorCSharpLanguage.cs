// Stand-in for the vendor platform's language of Razor pages with C# code.

namespace JetBrains.MelbeTra.Psi.Razor.CSharp
{
  public class RazorCSharpLanguage : KnownLanguage
  {
    public static readonly RazorCSharpLanguage Instance = new RazorCSharpLanguage("RAZOR_CSHARP");
    protected RazorCSharpLanguage(string name) : base(name) { }
  }
}
