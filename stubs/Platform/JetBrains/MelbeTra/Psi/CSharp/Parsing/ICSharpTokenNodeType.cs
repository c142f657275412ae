// Stand-in for the vendor platform's ICSharpTokenNodeType: the type of a C# token.

namespace JetBrains.MelbeTra.Psi.CSharp.Parsing
{
  public interface ICSharpTokenNodeType
  {
  }
}
