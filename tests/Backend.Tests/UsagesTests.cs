using System;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Rider.Model;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.Rider.Backend.Features.Usages;
using Xunit;

// The grouping of the usages that a search finds.
public class UsagesTests
{
  // The open solution's rules come in their fixed order (section and kind first, then the location
  // from solution folder to file, then the code from namespace to member); each gives a usage its
  // group, and only the section's group is a section (a usage the code model places nowhere gets the
  // default section, the kind Other and empty location and code groups).
  [Fact]
  public void GroupsAUsageByTheSolutionsRulesInTheirOrder()
  {
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var rules = solution.GetComponent<RiderUsageGroupingRules>().GetRules();
    Assert.Equal(new[] { "SectionType", "OccurrenceType", "SolutionFolder", "Project", "Directory", "File", "Namespace", "Type", "Member" },
      rules.Select(rule => rule.RuleId));

    var usage = new ReferenceOccurrence(null, null);
    var groups = rules.Select(rule => rule.CreateModel(usage, null)).ToList();
    Assert.Equal(new[] { "RiderUsageLocalizer_ToLocalizedString_Default", "Other", "", "", "", "", "", "", "" }, groups.Select(group => group.Name));
    Assert.Equal(new[] { true, false, false, false, false, false, false, false, false }, groups.Select(group => group.IsSection));
  }

  // The backend publishes the grouping rules to the IDE, each on as it is by default (the folder's
  // rule on); the IDE turns the folder's rule off, and the backend, started again, publishes it off.
  [Fact]
  public void KeepsTheGroupingRuleTheIdeTurnsOff()
  {
    var previous = Environment.GetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR");
    var settings = Directory.CreateTempSubdirectory("settings").FullName;
    Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", settings);
    try
    {
      var folder = Directory.CreateTempSubdirectory("solution").FullName;
      bool DirectoryRule(Solution solution, IScheduler scheduler, bool? turnTo)
      {
        var rules = solution.GetFindUsagesHost().GroupingRules;
        Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => rules.Maybe.HasValue), TimeSpan.FromSeconds(30)));
        var rule = scheduler.OnIde(() => rules.Value.Items.Single(r => r.Id == "Directory"));
        var enabled = scheduler.OnIde(() => rule.Enabled.Value);
        if (turnTo is { } value)
        {
          scheduler.Queue(() => rule.Enabled.Value = value);
          // The backend keeps it in its settings file.
          var file = Path.Combine(settings, "GlobalSettings.xml");
          SpinWait.SpinUntil(() => File.Exists(file) && File.ReadAllText(file).Contains("[Directory]"), TimeSpan.FromSeconds(30));
        }
        return enabled;
      }
      Assert.True(BackendTests.WithOpenSolution(folder, (solution, scheduler) => DirectoryRule(solution, scheduler, false)));
      Assert.False(BackendTests.WithOpenSolution(folder, (solution, scheduler) => DirectoryRule(solution, scheduler, null)));
    }
    finally
    {
      Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", previous);
    }
  }

  // The results of a search that the platform shows become a session of the IDE's model: its title,
  // and its usages, each with its line's text, its place in the line and a group of each rule; an
  // action that the IDE runs on a row of the session gets the row's file.
  [Fact]
  public void ShowsASearchsResultsAsASessionOfTheIde()
  {
    using var definition = Lifetime.Define();
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework><EnableDefaultCompileItems>false</EnableDefaultCompileItems></PropertyGroup>" +
      "<ItemGroup><Compile Include=\"A.cs\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A\n{\n  A a;\n}\n");
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var document = new JetBrains.RdBackend.Common.Features.Documents.RiderDocument(Path.Combine(folder, "A.cs"), "class A\n{\n  A a;\n}\n");
    var sourceFile = solution.GetComponent<JetBrains.MelbeTra.Psi.Modules.PsiModules>().GetPsiSourceFile(document);
    var usage = new RangeOccurrence(sourceFile, new JetBrains.DocumentModel.DocumentRange(document, new JetBrains.Util.TextRange(12, 13)));
    var request = new JetBrains.MelbeTra.Feature.Services.Navigation.Requests.SearchRequestStub(solution, "usages of A");

    solution.GetComponent<RiderFindResultsBrowser>().ShowContent(
      new JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors.SearchUsagesDescriptor(request, new IOccurrence[] { usage }, new JetBrains.MelbeTra.Psi.IDeclaredElementEnvoy[0]));

    var session = (RdFindUsagesSession)JetBrains.Rider.Backend.Features.RiderProjectModelExtensions.GetCurrentSolution(solution.GetComponent<SolutionModel>()).GetFindUsagesHost().Sessions.Values.Single();
    Assert.Equal("Usages of A", session.Title);
    var found = (RdMergeableUsage)session.Usages.Items.Single().Single();
    Assert.Equal(("  A a;", 2, 2, 3), (found.LineText, found.Position.Line, found.Position.StartOffsetInLine, found.Position.EndOffsetInLine));
    Assert.Equal(9, found.Groups.Count);

    // The IDE runs an action on the usage's row of the file's group: the action's data are the usage's file.
    var context = container.GetComponent<JetBrains.RdBackend.Common.Features.Actions.RiderDataContextFactory>().CreateDataContextFrom(definition.Lifetime,
      new System.Collections.Generic.List<RdDataConstant> { new RdUsageConstant(new[] { new RdSelectedUsage(session.Usages.ListId, 0, "File") }) });
    Assert.Equal("A.cs", ((JetBrains.ProjectModel.IProjectFile)context.GetData(JetBrains.ProjectModel.DataContext.ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS).Single()).Name);
  }
  // The IDE's search for usages runs in the background through the product's choice of views: its
  // results open a session of the IDE's model, and the usages found come into it as they are found.
  [Fact]
  public void FindsUsagesInTheBackgroundIntoASessionOfTheIde()
  {
    using var definition = Lifetime.Define();
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A\n{\n  A a;\n}\n");
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var document = new JetBrains.RdBackend.Common.Features.Documents.RiderDocument(Path.Combine(folder, "A.cs"), "class A\n{\n  A a;\n}\n");
    var sourceFile = solution.GetComponent<JetBrains.MelbeTra.Psi.Modules.PsiModules>().GetPsiSourceFile(document);
    var usage = new RangeOccurrence(sourceFile, new JetBrains.DocumentModel.DocumentRange(document, new JetBrains.Util.TextRange(12, 13)));
    var request = new JetBrains.MelbeTra.Feature.Services.Navigation.Requests.SearchRequestStub(solution, "usages of A");
    var context = JetBrains.Application.DataContext.DataContexts.Instance.CreateWithDataRules(definition.Lifetime,
      new System.Collections.Generic.Dictionary<string, object> { [JetBrains.ProjectModel.DataContext.ProjectModelDataConstants.SOLUTION.Name] = solution });

    var factory = solution.GetComponent<RiderAsyncFindUsagesProvider>().GetFactoryFindUsages(request,
      solution.GetComponent<JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation.INavigationExecutionHost>(), solution.GetComponent<RiderShowUsagesProvider>());
    var view = factory.CreateView(context, definition.Lifetime, null);
    var search = definition.Lifetime.CreateNested();
    view.ProcessAsyncResults(search, null);
    var sessions = JetBrains.Rider.Backend.Features.RiderProjectModelExtensions.GetCurrentSolution(solution.GetComponent<SolutionModel>()).GetFindUsagesHost().Sessions;
    var session = (RdFindUsagesSession)sessions.Values.Single();
    Assert.Equal("Usages of A", session.Title);
    Assert.Empty(session.Usages.Items.SelectMany(items => items));

    view.CommitResults(new IOccurrence[] { usage });
    Assert.Equal("  A a;", ((RdMergeableUsage)session.Usages.Items.SelectMany(items => items).Single()).LineText);
  }
}
