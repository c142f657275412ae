// Stand-in for the vendor platform's BraceMatchingPosition: where the editor highlights the brace
// that matches the one at the caret.
namespace JetBrains.MelbeTra.Feature.Services.MatchingBrace
{
  public enum BraceMatchingPosition
  {
    AfterLeftBrace_BeforeRightBrace
  }
}
