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
      SpinWait.SpinUntil(() => scheduler.OnIde(() => { lock (problems) return problems.Count > 0 && view.Count == 2; }), TimeSpan.FromSeconds(30));
      return scheduler.OnIde(() => { lock (problems) return (problems.ToList(), view.ToDictionary(i => i.Key, i => i.Value)); });
    });
    var item = Assert.IsType<RdProblemsViewProjectModelItem>(Assert.Single(items));
    Assert.Equal(RdProblemsViewItemAttentionKind.ERROR, item.AttentionKind);
    Assert.Contains("Broken", item.Title);
    Assert.Equal(Path.Combine(folder, "Broken.csproj"), view[item.ProjectModelId].Location);
  }
  // The IDE's diagnostic mode: the backend lists one sample of each kind of the project model's
  // diagnostics for each project of the solution, the mobile platforms' among them.
  [Fact]
  public void ListsASampleOfEachProjectModelDiagnosticInDiagnosticMode()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var titles = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var problems = new List<RdProblemsViewItemBase>();
      scheduler.Queue(() =>
      {
        var model = solution.GetProblemsViewModel();
        model.ProblemsDiffs.Advise(JetBrains.Lifetimes.Lifetime.Eternal, diffs => { lock (problems) problems.AddRange(diffs.SelectMany(d => d.Diff.ToAdd)); });
        model.Initialized.Value = true;
        model.DiagnosticMode.Value = true;
      });
      SpinWait.SpinUntil(() => { lock (problems) return problems.Any(p => p.Title == "JavaDevelopmentKit_Text is not found"); }, TimeSpan.FromSeconds(30));
      lock (problems) return problems.Select(p => p.Title).ToList();
    });
    Assert.Contains("JavaDevelopmentKit_Text is not found", titles);
    Assert.Contains(titles, title => title.StartsWith("Solution '") && title.EndsWith("' load failed"));
    Assert.Contains("Project 'App' load failed", titles);
  }
}
