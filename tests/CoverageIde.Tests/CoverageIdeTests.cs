using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Actions;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Actions.CoveringTestsPopup;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.PsiBasedAffectedTestsDetection;
using JetBrains.dotCover.Workspace.Contract.SourceCodeMapping;
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel.Impl;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.Controller;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.dotCover.Interactive.Core.FilterManagement.Migration;
using JetBrains.dotCover.Interactive.Core.FilterManagement.Model;
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.MelbeTra.Feature.Services.FeaturesStatistics;
using JetBrains.dotCover.RiderPlugin.Backend.DocumentSummary.Actions;
using JetBrains.dotCover.RiderPlugin.Backend.FrontendDataContext;
using JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.Actions;
using JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.Controllers;
using JetBrains.dotCover.TestRunnerClientController;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.TestRunner.Abstractions;
using JetBrains.MelbeTra.TestRunner.Abstractions.Objects;
using JetBrains.MelbeTra.UnitTestFramework.Actions;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.Profiler.Profile;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Impl;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Features;
using JetBrains.dotCover.Workspace;
using JetBrains.dotCover.Workspace.Contract.UnitTesting;
using JetBrains.Threading;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.Util;
using Xunit;

public class CoverageIdeTests
{
  private static readonly string[] PlugIns = { "JetBrains.dotCover.RiderPlugin.Backend", "JetBrains.dotCover.Ide.Core", "JetBrains.dotCover.Interactive.Core" };

  // Composes the shell as the backend's host does, from the assemblies beside it, and opens a
  // solution folder that is a game project.
  private static (ComponentContainer shell, ProductConfigurations configurations, ISolution solution) OpenSolution(Lifetime lifetime)
  {
    var (shell, configurations) = ProductHost.ComposeShell(lifetime, new[] { "/Port=1" }, typeof(IRiderProductEnvironmentZone));
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "ProjectSettings"));
    File.WriteAllText(Path.Combine(folder, "ProjectSettings", "ProjectVersion.txt"), "m_EditorVersion: 2021.3.5f1\n");
    return (shell, configurations, shell.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(folder, InteractionContext.Local)));
  }

  private static void PumpUntil(Func<bool> condition, string what, int seconds = 60)
  {
    var deadline = DateTime.UtcNow.AddSeconds(seconds);
    while (!condition())
    {
      Assert.True(DateTime.UtcNow < deadline, what);
      JetDispatcher.PumpMessagesOnce();
      Thread.Sleep(10);
    }
  }

  // The backend's host creates the coverage plug-ins' shell and solution components that their
  // zones allow; in a game project, the action that starts the game editor with coverage is offered
  // with the editor's version and, run with the IDE's extra arguments, has the starter start the
  // coverage service with the editor; the controller connects to the service through the connection
  // file it writes under the editor's process id, and hands on the snapshot the service sends.
  [Fact]
  public void StartsTheGameEditorWithCoverageAndReceivesItsSnapshot()
  {
    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("config").FullName);
    Environment.SetEnvironmentVariable("GAME_EDITOR", Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "GameEditor.exe" : "GameEditor"));
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (_, configurations, solution) = OpenSolution(lifetime);
    var plugInTypes = configurations.Types.Where(t => PlugIns.Contains(t.Assembly.GetName().Name) && configurations.IsAllowed(t)).ToList();
    var solutionComponents = plugInTypes.Where(t => t.IsDefined(typeof(SolutionComponentAttribute), false)).ToList();
    Assert.Contains(solutionComponents, t => t.Name == "UnityWithCoverageStarter");
    // A component that another hides (IHideImplementation) is not created.
    foreach (var type in solutionComponents.Where(t => !solutionComponents.Any(typeof(IHideImplementation<>).MakeGenericType(t).IsAssignableFrom)))
      Assert.Single(solution.GetComponents(type));

    var controller = solution.GetComponent<IRiderUnityCoverageController>();
    var results = new Results();
    controller.AdviseOnCoverageResults(lifetime, results);
    var context = DataContexts.Instance.CreateWithDataRules(lifetime, new Dictionary<string, object>
    {
      [DataConstants.COMPONENT_CONTAINER.Name] = ((SolutionElement)solution).Container,
      [RiderDataConstants.UnityExtraArguments.Name] = new[] { "EditMode" },
    });
    var action = new RiderDotCoverStartUnityAction();
    var presentation = new ActionPresentation();
    Assert.True(action.Update(context, presentation, () => false));
    Assert.Equal("Start Unity 2021.3.5f1 with Coverage", presentation.Text);
    action.Execute(context, () => { });

    PumpUntil(() => controller.IsConnected.Value, "the controller did not connect");
    PumpUntil(() => results.Snapshots.Count > 0, "no snapshot came");
    Assert.True(results.Snapshots[0].ExistsFile);
    PumpUntil(() => !controller.IsConnected.Value, "the service did not end with the editor");
  }

  // The action that sets the tests of a session in context to continuous testing hands them to the
  // solution's controller, which turns continuous testing on with a session of its own that takes
  // those tests, and the coverage indicator's maintainer of continuous testing follows it; the
  // append-and-enable action, with no session in context, turns it off again.
  [Fact]
  public void SetsTheSelectedTestsToContinuousTestingAndTurnsItOff()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (_, _, solution) = OpenSolution(lifetime);
    var criterion = TestElementCriterion.From(Array.Empty<IUnitTestElement>());
    var context = DataContexts.Instance.CreateWithDataRules(lifetime, new Dictionary<string, object>
    {
      [DataConstants.COMPONENT_CONTAINER.Name] = ((SolutionElement)solution).Container,
      [ProjectModelDataConstants.SOLUTION.Name] = solution,
      [UnitTestDataConstants.Session.IN_CONTEXT.Elements.Selected.Name] = new UnitTestElements(criterion),
    });
    var controller = solution.GetComponent<IContinuousTestingController>();
    var maintainer = Assert.IsType<ContinuousTestingMaintainer>(solution.GetComponent<IContinuousTestingMaintainer>());
    maintainer.Enable.SetValue(true);

    var set = new DotCoverSetTestsToContinuousTestingContextAction();
    Assert.True(set.Update(context, new ActionPresentation(), () => false));
    set.Execute(context, () => { });
    var session = controller.ContinuousTestingSession.GetValue();
    Assert.True(session.IsContinuousTestingSession());
    Assert.Same(criterion, session.Criterion.Value);
    Assert.True(maintainer.ContinuousTestingIsOn.GetValue());

    new DotCoverAppendAndEnableContinuousTestingAction().Execute(context);
    Assert.Null(controller.ContinuousTestingSession.GetValue());
    Assert.False(maintainer.ContinuousTestingIsOn.GetValue());
  }

  // The covering-tests popup's action that covers all its tests (its tests and their session in
  // the action's context, as the popup gives them) runs them with the "Cover" host: the test
  // process runs under the coverage engine's stand-in, which has no engine, and the snapshot of the
  // run becomes the solution's coverage workspace, while the run's results reach the session. The
  // IDE's coverage browser is asked to show the workspace, and its statistics-type presenter, once
  // the sessions are loaded, offers the types to count the coverage by and follows the IDE's choice.
  [Fact]
  public void CoveringTheTestsMakesTheSolutionsCoverageOfTheRunsSnapshot()
  {
    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("config").FullName);
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (shell, _) = ProductHost.ComposeShell(lifetime, new[] { "/Port=1" }, typeof(IRiderProductEnvironmentZone));
    var solution = shell.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(TestProject(), InteractionContext.Local));
    var explored = solution.GetComponent<IUnitTestArtifactExplorationProcess>().WaitForExplorationToFinish(lifetime);
    PumpUntil(() => explored.IsCompleted, "the tests were not discovered", 180);
    var session = solution.GetComponent<IUnitTestSessionRepository>().CreateSession(SolutionCriterion.Instance, "All tests");
    // The IDE's unit-test window shows the session.
    solution.GetComponent<IUnitTestSessionConductor>().OpenSession(session, false);
    var context = DataContexts.Instance.CreateWithDataRules(lifetime, new Dictionary<string, object>
    {
      [DataConstants.COMPONENT_CONTAINER.Name] = ((SolutionElement)solution).Container,
      [ProjectModelDataConstants.SOLUTION.Name] = solution,
      [CoveringTestsPopupDataConstants.All_TESTS.Name] = new[] { Pair.Of(session, new UnitTestElements(SolutionCriterion.Instance)) },
    });
    var controller = solution.GetComponent<ISolutionCoverageWorkspaceController>();
    var browser = solution.GetComponent<SolutionModel>().GetCurrentSolution().GetDotCoverModel().SolutionCoverageBrowser;
    var activated = false;
    browser.ActivationRequested.Advise(lifetime, _ => activated = true);

    var cover = new CoverAllTestsAction();
    Assert.True(cover.Update(context, new ActionPresentation(), () => false));
    cover.Execute(context, () => { });
    IWorkspace workspace = null;
    PumpUntil(() => controller.TryExecuteWithWorkspace(w => workspace = w), "no coverage workspace", 180);

    var snapshot = Assert.Single(workspace.SnapshotContainer.Value.GetComponent<IReadOnlyList<FileSystemPath>>());
    Assert.True(snapshot.ExistsFile);
    Assert.True(activated);
    Assert.Equal(workspace.GetComponent<WorkspaceId>().ToString(), browser.WorkspaceId.Value);
    PumpUntil(() => browser.IsStatisticsTypeAvailable.Maybe.ValueOrDefault, "the statistics types were not offered");
    Assert.Equal(new[] { 0, 1, 2, 3 }, browser.AllStatisticsTypes.Value.Select(t => t.Id));
    Assert.Equal(0, browser.SelectedStatisticsType.Value);
    // The IDE counts the coverage by the selected session, which it opens and activates: the
    // engine's tree counts that session's.
    browser.ChangeStatisticsType.Fire(1);
    solution.GetComponent<SolutionModel>().GetCurrentSolution().GetRdUnitTestHost().SessionManager.ActiveSessionId.Value = session.Id;
    var tree = (UnitTestsCoverageTreeConfigurator)workspace.GetComponent<IUnitTestsCoverageTreeConfigurator>();
    PumpUntil(() => tree.SessionId == session.Id.ToString(), "the coverage tree does not count the selected session");
    Assert.Equal(1, browser.SelectedStatisticsType.Value);
    PumpUntil(() => session.IsIdle.Value, "the run did not end", 60);
    var results = solution.GetComponent<IUnitTestResultManager>();
    var tests = solution.GetComponent<IUnitTestElementRepository>().Query(SolutionCriterion.Instance).Where(e => e.Kind == UnitTestElementKind.Test);
    Assert.Equal(new[] { ("Adds", UnitTestStatus.Success), ("Fails", UnitTestStatus.Failed) },
      tests.Select(t => (t.ShortName, results.GetResult(t, session).Status)).OrderBy(r => r.Item1));
  }

  // After a covered run of the tests, a document of the project that the IDE shows with a markup
  // model gets the coverage of its statements: a line marker on each line of statements (the
  // symbols' sequence points), in the coverage extension of the IDE's markup model; the engine's
  // stand-in measures no coverage, so each comes back uncovered. The document summary indicator of
  // its editor says so, and its action moves the editor's caret to the first uncovered line.
  [Fact]
  public void MarksTheStatementsOfADocumentAfterACoveredRun()
  {
    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("config").FullName);
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (shell, _) = ProductHost.ComposeShell(lifetime, new[] { "/Port=1" }, typeof(IRiderProductEnvironmentZone));
    var folder = TestProject();
    var file = Path.Combine(folder, "Tests", "Calc.cs");
    var text = "namespace Calc\n{\n  public static class Calc\n  {\n    public static int Add(int a, int b)\n    {\n      return a + b;\n    }\n  }\n}\n";
    File.WriteAllText(file, text);
    var solution = shell.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(folder, InteractionContext.Local));
    var explored = solution.GetComponent<IUnitTestArtifactExplorationProcess>().WaitForExplorationToFinish(lifetime);
    PumpUntil(() => explored.IsCompleted, "the tests were not discovered", 180);
    var session = solution.GetComponent<IUnitTestSessionRepository>().CreateSession(SolutionCriterion.Instance, "All tests");
    solution.GetComponent<IUnitTestSessionConductor>().OpenSession(session, false);
    // The IDE shows the document with a markup model.
    var markup = new MarkupDocumentExtension();
    var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension> { markup }, false);
    solution.GetComponent<SolutionModel>().GetCurrentSolution().DocumentsOperationModel.Documents.Add(new RdFileDocumentId(file), document);
    document.Text.Reset(text);
    var editorId = new TextControlId(new RdFileDocumentId(file), TextControlLocation.Editor, 1);
    document.TextControls.Add(editorId, new TextControlModel());
    var context = DataContexts.Instance.CreateWithDataRules(lifetime, new Dictionary<string, object>
    {
      [DataConstants.COMPONENT_CONTAINER.Name] = ((SolutionElement)solution).Container,
      [ProjectModelDataConstants.SOLUTION.Name] = solution,
      [CoveringTestsPopupDataConstants.All_TESTS.Name] = new[] { Pair.Of(session, new UnitTestElements(SolutionCriterion.Instance)) },
    });

    new CoverAllTestsAction().Execute(context, () => { });
    var markers = markup.GetDotCoverMarkupModel().Markers;
    PumpUntil(() => markers.Count == 3, "the document's statements were not marked", 180);

    Assert.Equal(new[] { ("    {", true, "dotCover Code Marker (Uncovered)"), ("      return a + b;", true, "dotCover Code Marker (Uncovered)"), ("    }", true, "dotCover Code Marker (Uncovered)") },
      markers.Values.OrderBy(m => m.StartOffset).Select(m => (text.Substring(m.StartOffset, m.EndOffset - m.StartOffset), m.LineMarker, m.HighlighterId)));
    var indicator = solution.GetComponent<SolutionModel>().GetCurrentSolution().GetDotCoverModel().DocumentSummaryHost.Indicators[editorId];
    Assert.Equal(RdDotCoverDocumentSummaryStateType.NotCovered, indicator.State);

    var editor = DataContexts.Instance.CreateWithDataRules(lifetime, new Dictionary<string, object>
    {
      [ProjectModelDataConstants.SOLUTION.Name] = solution,
      [JetBrains.TextControl.DataContext.TextControlDataConstants.TEXT_CONTROL.Name] = solution.GetComponent<JetBrains.RdBackend.Common.Features.TextControls.ITextControlHost>().TryGetTextControl(editorId),
    });
    var summary = new RiderDocumentSummaryAction();
    var presentation = new ActionPresentation();
    Assert.True(summary.Update(editor, presentation, () => false));
    Assert.Equal("0/3", presentation.Text);
    summary.Execute(editor, () => { });
    Assert.Equal(text.IndexOf("    {\n      return"), editor.GetData(JetBrains.TextControl.DataContext.TextControlDataConstants.TEXT_CONTROL).Caret.Position.Value.Offset);
    PumpUntil(() => session.IsIdle.Value, "the run did not end", 60);
  }

  // After a covered run, an edit of a method's statement reaches the affected-tests detector as
  // the lines it changed, which the solution coverage's snapshot maps to the method's node (the
  // stand-in engine knows no test that covered it, so no result is marked outdated).
  [Fact]
  public void TellsTheDetectorTheCoveredLinesAnEditChanges()
  {
    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("config").FullName);
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (shell, _) = ProductHost.ComposeShell(lifetime, new[] { "/Port=1" }, typeof(IRiderProductEnvironmentZone));
    var folder = TestProject();
    var file = Path.Combine(folder, "Tests", "Calc.cs");
    var text = "namespace Calc\n{\n  public static class Calc\n  {\n    public static int Add(int a, int b)\n    {\n      return a + b;\n    }\n  }\n}\n";
    File.WriteAllText(file, text);
    var solution = shell.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(folder, InteractionContext.Local));
    var explored = solution.GetComponent<IUnitTestArtifactExplorationProcess>().WaitForExplorationToFinish(lifetime);
    PumpUntil(() => explored.IsCompleted, "the tests were not discovered", 180);
    var session = solution.GetComponent<IUnitTestSessionRepository>().CreateSession(SolutionCriterion.Instance, "All tests");
    var context = DataContexts.Instance.CreateWithDataRules(lifetime, new Dictionary<string, object>
    {
      [DataConstants.COMPONENT_CONTAINER.Name] = ((SolutionElement)solution).Container,
      [ProjectModelDataConstants.SOLUTION.Name] = solution,
      [CoveringTestsPopupDataConstants.All_TESTS.Name] = new[] { Pair.Of(session, new UnitTestElements(SolutionCriterion.Instance)) },
    });
    new CoverAllTestsAction().Execute(context, () => { });
    IWorkspace workspace = null;
    PumpUntil(() => solution.GetComponent<ISolutionCoverageWorkspaceController>().TryExecuteWithWorkspace(w => workspace = w), "no coverage workspace", 180);
    PumpUntil(() => session.IsIdle.Value, "the run did not end", 60);

    var changes = new List<PsiChange>();
    solution.GetComponent<IPsiChangesNotifier>().Advice(lifetime, changes.Add);
    // The IDE's project model lists the file in the project.
    var projectFile = ((ProjectImpl)solution.GetAllProjects().Single()).AddFile(VirtualFileSystemPath.Parse(file, InteractionContext.Local), BuildAction.COMPILE);
    var document = (RiderDocument)solution.GetComponent<DocumentManager>().GetOrCreateDocument(projectFile);
    document.SetText(text.Replace("return a + b;", "return b + a;"));

    var region = Assert.Single(Assert.Single(changes).ChangedCodeInfo);
    Assert.Equal((file, 7, 7), (region.FilePath, region.StartLine, region.EndLine));
    var mapper = workspace.SnapshotContainer.Value.GetComponent<ISourceCodeToCoverageTreeMapper>();
    Assert.NotNull(mapper.TryFindCoverageNode(region).Result);
    Assert.Null(mapper.TryFindCoverageNode(new SourceCodeInfo(file, 1, 2)).Result);
  }

  // With the solution's coverage open, the solution-state collector reports one workspace, the
  // enabled exclude filters by the masks they set, a default attribute filter turned off beside a
  // custom one, and the toolbar's state (highlighting follows the editor's setting).
  [Fact]
  public void ReportsTheSolutionsCoverageState()
  {
    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("config").FullName);
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (shell, _) = ProductHost.ComposeShell(lifetime, new[] { "/Port=1" }, typeof(IRiderProductEnvironmentZone));
    var solution = shell.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(TestProject(), InteractionContext.Local));
    var collector = solution.GetComponents(typeof(SolutionUsagesCollector)).Cast<SolutionUsagesCollector>().Single(c => c.GetGroup().Id == "dotnet.dotcover.solution_state");
    Assert.Empty(collector.GetMetricsAsync(lifetime).Result);

    var explored = solution.GetComponent<IUnitTestArtifactExplorationProcess>().WaitForExplorationToFinish(lifetime);
    PumpUntil(() => explored.IsCompleted, "the tests were not discovered", 180);
    var session = solution.GetComponent<IUnitTestSessionRepository>().CreateSession(SolutionCriterion.Instance, "All tests");
    new CoverAllTestsAction().Execute(DataContexts.Instance.CreateWithDataRules(lifetime, new Dictionary<string, object>
    {
      [DataConstants.COMPONENT_CONTAINER.Name] = ((SolutionElement)solution).Container,
      [ProjectModelDataConstants.SOLUTION.Name] = solution,
      [CoveringTestsPopupDataConstants.All_TESTS.Name] = new[] { Pair.Of(session, new UnitTestElements(SolutionCriterion.Instance)) },
    }), () => { });
    PumpUntil(() => solution.GetComponent<ISolutionCoverageWorkspaceController>().TryExecuteWithWorkspace(_ => { }), "no coverage workspace", 180);
    PumpUntil(() => session.IsIdle.Value, "the run did not end", 60);
    var store = shell.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    store.AddExcludeFilter(new[] { new CoverageFilter("Calc*", "*", "Calc.Math*", "", true), new CoverageFilter("Other", "*", "Other.*", "Run", false) });
    store.AddAttributeFilter(new[] { new AttributeFilter("System.CodeDom.Compiler.GeneratedCodeAttribute", false), new AttributeFilter("Calc.NoCoverageAttribute", true) });

    // The tree's nodes are the methods with symbols of the modules the run loaded (the project's
    // few), counted in buckets.
    var metrics = collector.GetMetricsAsync(lifetime).Result.Select(m => m.ToString()).OrderBy(m => m, StringComparer.Ordinal).ToList();
    Assert.Equal(new[]
    {
      "exclude_attibute_filters {disabled_default_attributes: True, custom_attribute: True}",
      "node_count {count: 0+}",
      "runtime_coverage_filters {filter_type: Exclude, assembly_filter_count: 1, class_filter_count: 1, method_filter_count: 0}",
      "runtime_coverage_filters {filter_type: Include, assembly_filter_count: 0, class_filter_count: 0, method_filter_count: 0}",
      "solution_coverage_toolbar {highlighting_enabled: True, flatten_namespaces_enabled: False, target_frameworks_excluded: False, solution_structure_matching_enabled: False}",
      "workspace_count {count: 1}",
    }, metrics);
  }

  // A folder with a small xunit project of a test that passes and one that fails.
  private static string TestProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "nuget.config"),
      "<configuration><packageSources><clear /><add key=\"local\" value=\"/opt/nuget/packages\" /></packageSources></configuration>");
    Directory.CreateDirectory(Path.Combine(folder, "Tests"));
    File.WriteAllText(Path.Combine(folder, "Tests", "Tests.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup><ItemGroup>" +
      "<PackageReference Include=\"Microsoft.NET.Test.Sdk\" Version=\"18.0.1\" /><PackageReference Include=\"xunit\" Version=\"2.9.3\" />" +
      "<PackageReference Include=\"xunit.runner.visualstudio\" Version=\"3.1.5\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Tests", "MathTests.cs"),
      "namespace Calc { public class MathTests { [Xunit.Fact] public void Adds() => Xunit.Assert.Equal(2, 1 + 1); " +
      "[Xunit.Fact] public void Fails() => Xunit.Assert.Equal(3, 1 + 1); } }");
    return folder;
  }

  private sealed class Results : IRiderUnityCoverageResultsHandler
  {
    public readonly List<FileSystemPath> Snapshots = new List<FileSystemPath>();
    public void OnSnapshotDone(FileSystemPath indexFile) => Snapshots.Add(indexFile);
    public void OnLogDone(FileSystemPath logFile) { }
    public void OnAlert(string message, AlertSeverity severity) { }
  }

  // The filters that older versions kept as XML move into the filter settings: absent masks match
  // everything and absent or unreadable IsEnabled means enabled; of the attribute filters, those
  // applied by default and those limited to a module whose class mask matches every attribute are
  // dropped, and a value that is not XML migrates nothing.
  [Fact]
  public void MigratesTheFiltersKeptAsXml()
  {
    using var definition = Lifetime.Define();
    var store = (IContextBoundSettingsStoreImplementation)new SettingsStore(new Optional<JetBrains.Application.Environment.Components.AnyProductSettingsLocation>(null)).BindToContextTransient(ContextRange.ApplicationWide);
    store.SetValue(GlobalFilterSettingsManagerSettings.CoverageFilter,
      "<Filters><IncludeFilters><Filter ModuleMask='App' /></IncludeFilters><ExcludeFilters><Filter ClassMask='*Test*' IsEnabled='no' /></ExcludeFilters></Filters>");
    store.SetValue(GlobalFilterSettingsManagerSettings.AttributeFilter,
      "<Filters><AttributeFilter ClassMask='System.CodeDom.Compiler.GeneratedCodeAttribute' /><AttributeFilter ClassMask='My.SkipAttribute' IsEnabled='false' />" +
      "<AttributeFilter ClassMask='*' AssemblyOrModule='Old' /></Filters>");

    new GlobalFilterSettingsManagerMigrateSettings().Migrate(store);

    var coverage = store.GetCoverageFilters();
    Assert.Equal(("App", "*", "*", "*", true), Single(coverage.IncludeFilters));
    Assert.Equal(("*", "*", "*Test*", "*", true), Single(coverage.ExcludeFilters));
    var attribute = Assert.Single(store.GetAttributeFilters().ExcludeFilters);
    Assert.Equal(("My.SkipAttribute", false), (attribute.ClassMask, attribute.IsEnabled));

    var other = (IContextBoundSettingsStoreImplementation)new SettingsStore(new Optional<JetBrains.Application.Environment.Components.AnyProductSettingsLocation>(null)).BindToContextTransient(ContextRange.ApplicationWide);
    other.SetValue(GlobalFilterSettingsManagerSettings.CoverageFilter, "not xml");
    new GlobalFilterSettingsManagerMigrateSettings().Migrate(other);
    Assert.Empty(other.GetCoverageFilters().IncludeFilters);
  }

  private static (string, string, string, string, bool) Single(IReadOnlyList<JetBrains.dotCover.Workspace.Contract.Filtering.CoverageFilter> filters)
  {
    var filter = Assert.Single(filters);
    return (filter.ModuleMask, filter.ModuleVersionMask, filter.ClassMask, filter.FunctionMask, filter.IsEnabled);
  }

  // In a test process under the coverage engine, the test runner's coverage controller files the
  // coverage of each test under the test's id, of nested tests under the innermost, and of the time
  // between top-level tests under an auxiliary group; a test that ends out of order changes nothing.
  [Fact]
  public void FilesTheCoverageOfEachTestUnderItsOwnGroup()
  {
    var session = Directory.CreateTempSubdirectory("session").FullName;
    Environment.SetEnvironmentVariable("COVERAGE_ENGINE_STANDIN_SESSION", session);
    var controller = new CoverageTestRunnerClientController(null);
    Task fixture = new Task(Guid.NewGuid()), test = new Task(Guid.NewGuid()), other = new Task(Guid.NewGuid());
    var message = "";
    var outcome = TestOutcome.Success;

    controller.BeforeRunStarted();
    controller.BeforeTestStarted(fixture);
    controller.BeforeTestStarted(test);
    controller.AfterTestFinished(fixture, ref message, ref outcome);
    controller.AfterTestFinished(test, ref message, ref outcome);
    controller.AfterTestFinished(fixture, ref message, ref outcome);
    controller.AfterTestFinished(other, ref message, ref outcome);
    controller.AfterRunFinished();

    var request = Assert.Single(Directory.GetFiles(session, "*.request"));
    var groups = File.ReadAllLines(request).Where(l => l.StartsWith("group\t")).Select(l => l.Substring(6)).ToList();
    Assert.Equal(new[] { "Auxiliary", fixture.Id.ToString(), test.Id.ToString() }, groups);
  }

  private sealed class Task : RemoteTask
  {
    public Task(Guid id) : base(id) { }
  }
}
