// Stand-in for the vendor platform's ITestRunSuggestionProvider: offers to run the tests that an edit
// of a type concerns.
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.TestRun
{
  public interface ITestRunSuggestionProvider
  {
    void SuggestTestRun(Lifetime lifetime, SuggestTestRunRequestData requestData);
  }
}
