using System;
using System.IO;
using System.Threading;
using JetBrains.Rider.Model;
using Xunit;

// Structural navigation in the IDE's editors.
public class StructuralNavigationTests
{
  // The backend tells the IDE of an open solution whether Tab selects the next code element, from
  // its structural navigation manager (on until the user turns it off).
  [Fact]
  public void TellsTheIdeThatTabSelectsTheNextCodeElement()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var selectedByTab = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var property = solution.GetRiderStructuralNavigationModel().IsSelectedByTabNavigation;
      return SpinWait.SpinUntil(() => property.Value, TimeSpan.FromSeconds(10));
    });
    Assert.True(selectedByTab);
  }
}
