using System;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using Xunit;

public class UnitTestingTests
{
  // The IDE asks which projects of its project view hold tests: a project that references the test
  // platform's SDK does, a library does not. A session created for the test project gets an id.
  [Fact]
  public void TellsTheTestProjectsAndCreatesASessionOfOne()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Tests"));
    Directory.CreateDirectory(Path.Combine(folder, "Lib"));
    File.WriteAllText(Path.Combine(folder, "Tests", "Tests.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><PackageReference Include=\"Microsoft.NET.Test.Sdk\" Version=\"18.0.1\" /><PackageReference Include=\"xunit\" Version=\"2.9.3\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Lib", "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var (tests, lib, session) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var view = solution.GetProjectModelView().Items;
      SpinWait.SpinUntil(() => scheduler.OnIde(() => view.Count == 3), TimeSpan.FromSeconds(30));
      int Id(string name) => scheduler.OnIde(() => view.Single(item => item.Value.Name == name).Key);
      var host = solution.GetRdUnitTestHost();
      var isUnitTestProject = (IRdCall<IsUnitTestProjectRequest, bool>)host.IsUnitTestProject;
      var createSession = (IRdCall<RdUnitTestCriterion, Guid>)host.CreateSession;
      return (isUnitTestProject.Sync(new IsUnitTestProjectRequest(Id("Tests"))), isUnitTestProject.Sync(new IsUnitTestProjectRequest(Id("Lib"))),
        createSession.Sync(new RdProjectFolderCriterion(Id("Tests"))));
    });
    Assert.True(tests);
    Assert.False(lib);
    Assert.NotEqual(Guid.Empty, session);
  }

  // The create-test dialog of an open solution comes from the backend's factory, which replaces the
  // platform's: its model tells, under the file template row, that the template can be edited.
  [Fact]
  public void TheCreateTestDialogTellsThatItsFileTemplateCanBeEdited()
  {
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var dialog = solution.GetComponent<CreateUnitTestDialogFactory>().Create(definition.Lifetime, null);
    var notification = dialog.FileTemplateNotification.Value;
    Assert.Equal(BeNotificationType.Info, notification.Severity);
    Assert.StartsWith(JetBrains.Rider.Backend.Resources.Strings.GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_Text, notification.Text.Text);
  }

  // The backend's view of the create-test dialog that its factory makes marks the class name while
  // the dialog's model holds the empty name as an error, and clears the mark once a name is typed.
  [Fact]
  public void TheCreateTestDialogViewMarksAnEmptyClassName()
  {
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var dialog = solution.GetComponent<CreateUnitTestDialogFactory>().Create(definition.Lifetime, null);
    var view = solution.GetComponent<NoopCreateUnitTestDialogViewFactory>().Compose(definition.Lifetime, dialog);
    var className = view.Descendants<BeTextBox>().First();
    Assert.Equal(ValidationStates.error, className.ValidationResult.Value.State);
    className.Text.Value = "CalculatorTests";
    Assert.Equal("CalculatorTests", dialog.ClassName.Value);
    Assert.Null(className.ValidationResult.Value);
  }

  // A test class that goes to a new project has the backend add that project's file to the open
  // solution, on the main thread, and refer to the project that it loaded.
  [Fact]
  public void AddsTheNewTestProjectToTheSolution()
  {
    using var definition = Lifetime.Define();
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Folder.sln"), "\r\nMicrosoft Visual Studio Solution File, Format Version 12.00\r\nGlobal\r\nEndGlobal\r\n");
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    Directory.CreateDirectory(Path.Combine(folder, "Tests"));
    var file = Path.Combine(folder, "Tests", "Tests.csproj");
    File.WriteAllText(file, "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var created = solution.GetComponent<NoopTestProjectActivator>()
      .Create(null, JetBrains.Util.VirtualFileSystemPath.Parse(file, JetBrains.Util.InteractionContext.Local), null, CancellationToken.None);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !created.IsCompleted, TimeSpan.FromSeconds(30));
    Assert.Equal("Tests", created.Result.Project.Name);
    Assert.Contains(created.Result.Project, solution.GetAllProjects());
    Assert.Contains("Tests\\Tests.csproj", File.ReadAllText(Path.Combine(folder, "Folder.sln")));
  }

  // A project whose program is not built yet has the unit-test tree ask for a build; once a build of
  // the whole solution, as the IDE asks for it, ends without errors, the tree asks no more.
  [Fact]
  public void AWholeSolutionBuildEndsTheAskForABuild()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    new SolutionModel(lifetime, protocol).Solutions.View(lifetime, (_, _, ideSolution) =>
      ((RdCall<bool, JetBrains.Core.Unit>)ideSolution.GetRiderProjectDocumentOperationModel().SaveAllEditorsAfterBackendSync).SetSync(_ => JetBrains.Core.Unit.Instance));
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    var watcher = solution.GetComponent<JetBrains.Rider.Backend.Features.UnitTesting.RiderUnitTestBuildWatcher>();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !watcher.IsReady.Value, TimeSpan.FromSeconds(60));
    Assert.Equal(RdUnitTestEmptyReason.NeedToBuild, watcher.GetRelevantEmptyTreeReason());

    var builder = solution.GetComponent<ISolutionBuilder>();
    var request = builder.CreateBuildRequest(BuildSessionTarget.Build, null, SolutionBuilderRequestSilentMode.None);
    builder.ExecuteBuildRequest(request);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => watcher.BuildIsNeeded.Value, TimeSpan.FromMinutes(3));
    Assert.False(request.HasErrors.Value);
    Assert.Equal(RdUnitTestEmptyReason.Unknown, watcher.GetRelevantEmptyTreeReason());
  }
}
