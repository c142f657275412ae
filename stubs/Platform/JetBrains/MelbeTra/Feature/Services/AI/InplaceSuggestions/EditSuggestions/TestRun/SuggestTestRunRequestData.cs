// Stand-in for the vendor platform's SuggestTestRunRequestData: an edit of a type, with the tests that
// could run for it (their names, the ids of their classes and their code).
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.TestRun
{
  public class SuggestTestRunRequestData
  {
    public SuggestTestRunRequestData(List<string> availableTests, List<int> testClassIds, List<string> testSources, string typeName,
      string typeBeforeChange, string typeAfterChange, string contextBefore, string contextAfter)
    {
      AvailableTests = availableTests;
      TestClassIds = testClassIds;
      TestSources = testSources;
      TypeName = typeName;
      TypeBeforeChange = typeBeforeChange;
      TypeAfterChange = typeAfterChange;
      ContextBefore = contextBefore;
      ContextAfter = contextAfter;
    }

    public List<string> AvailableTests { get; }
    public List<int> TestClassIds { get; }
    public List<string> TestSources { get; }
    public string TypeName { get; }
    public string TypeBeforeChange { get; }
    public string TypeAfterChange { get; }
    public string ContextBefore { get; }
    public string ContextAfter { get; }
  }
}
