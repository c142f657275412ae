// Stand-in for the vendor platform's CSharpLanguage: the C# language of the code model.
namespace JetBrains.MelbeTra.Psi.CSharp
{
  public class CSharpLanguage : KnownLanguage
  {
    public static readonly CSharpLanguage Instance = new CSharpLanguage();
    protected CSharpLanguage() : base("CSHARP") { }
  }
}
