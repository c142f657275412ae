// Stand-in for the vendor platform's RiderCSharpFullSyntaxHighlightingProcessor: colours every token
// of a C# file (the IDE colours none of them itself).
using JetBrains.MelbeTra.Daemon.Syntax;

namespace JetBrains.RdBackend.Common.Features.SyntaxHighlighting.CSharp
{
  public class RiderCSharpFullSyntaxHighlightingProcessor : SyntaxHighlightingProcessor
  {
  }
}
