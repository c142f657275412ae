// Stand-in for the vendor platform's completion session: it takes the code of the answer's fenced block
// as it is (the stand-in's code model parses and formats no C#).
namespace JetBrains.MelbeTra.Feature.Services.AI.CodeCompletion
{
  public class CodeCompletionSession : ICodeCompletionSession
  {
    private const string Fence = "```";

    public string TextToInsert { get; private set; }

    public CompletionResult TrySetResponse(string response)
    {
      var start = response.IndexOf(Fence, System.StringComparison.Ordinal);
      var end = start < 0 ? -1 : response.IndexOf(Fence, start + Fence.Length, System.StringComparison.Ordinal);
      if (end < 0) return CompletionResult.Failed;
      // The fence's language tag runs to the first whitespace.
      var code = response.Substring(start + Fence.Length, end - start - Fence.Length);
      var tagEnd = code.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
      TextToInsert = tagEnd < 0 ? "" : code.Substring(tagEnd + 1);
      return TextToInsert.Trim().Length == 0 ? CompletionResult.NothingToInsert : CompletionResult.Success;
    }
  }
}
