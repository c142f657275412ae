using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

// The semantic search of the IDE, answered by the backend.
public class SearchTests
{
  // The IDE asks for the classes of a name: the backend looks the name up (after the text up to the
  // first dot) among the solution's types, and answers the items it found (none in a folder without code).
  [Fact]
  public void AnswersTheClassesOfANameFromTheSolutionsTypes()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var items = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var call = (IRdCall<SearchItemsRequest, List<SearchItemData>>)solution.GetSemanticSearchModel().GetSearchItems;
      List<SearchItemData> result = null;
      SpinWait.SpinUntil(() => { try { result = call.Sync(new SearchItemsRequest(new List<SearchItemQuery> { new SearchItemQuery("Solution.Program", SearchItemType.Class) })); return true; } catch (Exception) { return false; } }, TimeSpan.FromSeconds(10));
      return result;
    });
    Assert.Empty(items);
  }
}
