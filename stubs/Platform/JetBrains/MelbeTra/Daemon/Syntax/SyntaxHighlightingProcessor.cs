// Stand-in for the vendor platform's SyntaxHighlightingProcessor: walks a file's syntax tree and
// colours its tokens.
namespace JetBrains.MelbeTra.Daemon.Syntax
{
  public class SyntaxHighlightingProcessor
  {
  }
}
