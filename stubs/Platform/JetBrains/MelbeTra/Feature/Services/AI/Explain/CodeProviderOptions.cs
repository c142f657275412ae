// Stand-in for the vendor platform's CodeProviderOptions: what code around a range the AI assistant is given,
// within how many tokens, with which marks around the range.
namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  public class CodeProviderOptions
  {
    /// <summary>Which code related to the range is added to it.</summary>
    public EdgeDirection EdgeDirections { get; set; }
    /// <summary>The most tokens the code may take.</summary>
    public int MaxCost { get; set; } = int.MaxValue;
    public ITokenCounter TokenCounter { get; set; } = new GPTChatTokenCounter(TokenProfile.Default);
    /// <summary>The marks put around the range inside its code, if any.</summary>
    public string StartSnippetMark { get; set; }
    public string EndSnippetMark { get; set; }
  }
}
