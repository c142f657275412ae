using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Rider.Model;
using Xunit;

public class ProblemsViewTests
{
  // A folder with a project file that MSBuild cannot read, opened: once the IDE's problems view is
  // initialized, the backend lists the project's load error, linked to the project's item in the
  // project view.
  [Fact]
  public void ListsTheLoadProblemOfAProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Broken.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup>");
    var (items, view) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var problems = new List<RdProblemsViewItemBase>();
      var view = solution.GetProjectModelView().Items;
      scheduler.Queue(() =>
      {
        var model = solution.GetProblemsViewModel();
        model.ProblemsDiffs.Advise(JetBrains.Lifetimes.Lifetime.Eternal, diffs => { lock (problems) problems.AddRange(diffs.SelectMany(d => d.Diff.ToAdd)); });
        model.Initialized.Value = true;
      });
      SpinWait.SpinUntil(() => { lock (problems) return problems.Count > 0 && view.Count == 2; }, TimeSpan.FromSeconds(30));
      lock (problems) return (problems.ToList(), view.ToDictionary(i => i.Key, i => i.Value));
    });
    var item = Assert.IsType<RdProblemsViewProjectModelItem>(Assert.Single(items));
    Assert.Equal(RdProblemsViewItemAttentionKind.ERROR, item.AttentionKind);
    Assert.Contains("Broken", item.Title);
    Assert.Equal(Path.Combine(folder, "Broken.csproj"), view[item.ProjectModelId].Location);
  }
}
