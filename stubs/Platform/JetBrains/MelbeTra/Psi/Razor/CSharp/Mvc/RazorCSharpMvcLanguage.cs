// Stand-in for the vendor platform's language of the MVC framework's Razor views with C# code.

namespace JetBrains.MelbeTra.Psi.Razor.CSharp.Mvc
{
  public class RazorCSharpMvcLanguage : RazorCSharpLanguage
  {
    public static readonly new RazorCSharpMvcLanguage Instance = new RazorCSharpMvcLanguage();
    protected RazorCSharpMvcLanguage() : base("RAZOR_CSHARP_MVC") { }
  }
}
