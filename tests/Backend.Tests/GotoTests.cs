using System;
using System.IO;
using System.Threading;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

// Going to a symbol or a file from the IDE's search everywhere.
public class GotoTests
{
  // The preview of a symbol goes through the goto host: a symbol that no search of the key found
  // has no range, which the backend sends as the empty range.
  [Fact]
  public void PreviewsASymbolThatNoSearchFoundAsTheEmptyRange()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var range = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var call = (IRdCall<RdDataForPreview, RdTextRange>)solution.GetPreviewRangesModel().EagerPreviewRequest;
      RdTextRange result = null;
      SpinWait.SpinUntil(() => { try { result = call.Sync(new RdSymbolDataForPreview("Program", new SearchItemData(0, "Program"))); return true; } catch (Exception) { return false; } }, TimeSpan.FromSeconds(10));
      return result;
    });
    Assert.Equal(new RdTextRange(0, 0), range);
  }
}
