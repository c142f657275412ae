// Stand-in for the vendor platform's CSharpReparseContext: a place of a C# file where more text is
// parsed. The stand-in code model parses nothing: the text gives no node.
namespace JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion
{
  public class CSharpReparseContext
  {
    public ReparseResult GetReparseResult(string text) => new ReparseResult(null);
  }
}
