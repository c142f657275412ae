// Stand-in for the vendor platform's ExtractMethodNameSuggestionContext: the code that an extract
// method refactoring moves into the new method, whose name is asked for.
namespace JetBrains.MelbeTra.Feature.Services.Refactorings.NameSuggestions
{
  public class ExtractMethodNameSuggestionContext
  {
    public ExtractMethodNameSuggestionContext(string code) { Code = code; }

    public string Code { get; }
  }
}
