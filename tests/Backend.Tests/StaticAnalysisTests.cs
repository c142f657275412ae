using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.StaticAnalysis;
using Xunit;

public class StaticAnalysisTests
{
  // The IDE configures an inspection run, announces its scope in two chunks and runs the local
  // inspections: the backend applies the configuration and the scope once all of it came, and tells
  // the progress of the run over each file of the solution's project.
  [Fact]
  public void RunsTheLocalInspectionsOverTheAnnouncedScope()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework><EnableDefaultCompileItems>false</EnableDefaultCompileItems></PropertyGroup><ItemGroup><Compile Include=\"*.cs\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    File.WriteAllText(Path.Combine(folder, "B.cs"), "class B {}");
    var (applied, progress) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var progress = new List<InspectProgress>();
      var model = solution.GetStaticAnalysisModel();
      var applied = new List<string>();
      scheduler.Queue(() =>
      {
        model.ConsumeInspectProgress.Advise(Lifetime.Eternal, p => { lock (progress) progress.Add(p); });
        model.IsScopeApplied.WhenTrue(Lifetime.Eternal, _ => { lock (applied) applied.Add("scope"); });
        model.IsConfigApplied.WhenTrue(Lifetime.Eternal, _ => { lock (applied) applied.Add("config"); });
        ((ISignal<InspectionConfiguration[]>)model.ConfigureInspections).Fire(new[] { new InspectionConfiguration("UnusedMember.Global", InspectionSeverity.WARNING) });
        ((ISignal<ScopeAnnouncement>)model.AnnounceScope).Fire(new ScopeAnnouncement(new[] { 1 }, 2));
      });
      SpinWait.SpinUntil(() => { lock (applied) return applied.Contains("config"); }, TimeSpan.FromSeconds(30));
      var scopeAfterFirstChunk = scheduler.OnIde(() => model.IsScopeApplied.Value);
      scheduler.Queue(() => ((ISignal<ScopeAnnouncement>)model.AnnounceScope).Fire(new ScopeAnnouncement(new[] { 2 }, 2)));
      SpinWait.SpinUntil(() => { lock (applied) return applied.Contains("scope"); }, TimeSpan.FromSeconds(30));
      // Runs until the project's files are loaded (a run over no files, or over the first file alone
      // while the project still loads, tells less than both).
      SpinWait.SpinUntil(() =>
      {
        scheduler.Queue(() => ((ISignal<string>)model.RunLocalInspections).Fire(null));
        return SpinWait.SpinUntil(() => { lock (progress) return progress.Any(p => p.Total > 0 && p.Current == p.Total) && progress.Select(p => p.FileName).Where(n => n.EndsWith(".cs")).Distinct().Count() == 2; }, TimeSpan.FromSeconds(2));
      }, TimeSpan.FromSeconds(40));
      lock (applied) lock (progress) return (scopeAfterFirstChunk ? new List<string>() : applied.ToList(), progress.ToList());
    });
    Assert.Equal(new[] { "config", "scope" }, applied);
    // A run may still be going from an earlier try: one of them reached its total.
    Assert.Contains(progress, p => p.Total > 0 && p.Current == p.Total);
    Assert.Equal(new[] { "A.cs", "B.cs" }, progress.Select(p => p.FileName).Where(n => n.EndsWith(".cs")).Distinct().OrderBy(n => n));
  }

  // The IDE announces a scope of one file of the project: the local inspections run over that file
  // alone, not over every file of the solution.
  [Fact]
  public void RunsTheLocalInspectionsOverTheAnnouncedFileAlone()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework><EnableDefaultCompileItems>false</EnableDefaultCompileItems></PropertyGroup><ItemGroup><Compile Include=\"*.cs\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    File.WriteAllText(Path.Combine(folder, "B.cs"), "class B {}");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    IEnumerable<JetBrains.ProjectModel.IProjectFile> Files() => JetBrains.ProjectModel.ProjectItemsEx.GetAllProjectFiles(solution.GetAllProjects().Single(), f => f.Name.EndsWith(".cs"));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => Files().Count() < 2, TimeSpan.FromSeconds(30));
    var scope = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(Files().Single(f => f.Name == "A.cs"));
    var model = ideSolution.GetStaticAnalysisModel();
    var progress = new List<InspectProgress>();
    scheduler.Queue(() =>
    {
      model.ConsumeInspectProgress.Advise(definition.Lifetime, p => { lock (progress) progress.Add(p); });
      ((ISignal<ScopeAnnouncement>)model.AnnounceScope).Fire(new ScopeAnnouncement(new[] { scope }, 1));
    });
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => model.IsScopeApplied.Value), TimeSpan.FromSeconds(30));
    scheduler.Queue(() => ((ISignal<string>)model.RunLocalInspections).Fire(null));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => { lock (progress) return !progress.Any(p => p.Total > 0 && p.Current == p.Total); }, TimeSpan.FromSeconds(30));
    lock (progress) Assert.Equal(new[] { "1 A.cs" }, progress.Where(p => p.FileName.EndsWith(".cs")).Select(p => $"{p.Total} {p.FileName}").Distinct());
  }
}
