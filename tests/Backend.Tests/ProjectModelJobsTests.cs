using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Backend.Features.Docker.Generation;
using JetBrains.Rider.Backend.Features.Refactorings.RenameSolutionFolder;
using JetBrains.Rider.Model;
using Xunit;

// The project model's jobs, each through the backend composed as its host composes it,
// on a solution folder the test writes.
public class ProjectModelJobsTests
{
  private const string ConsoleProject =
    "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>";

  // The IDE's side of the protocol that the backend connects to, which makes every file writable
  // when the backend asks.
  private static Protocol Ide(Lifetime lifetime, out int port) => Ide(lifetime, out port, out _);

  private static Protocol Ide(Lifetime lifetime, out int port, out IScheduler scheduler)
  {
    scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var ensureWritable = new RdEnsureWritableHandlerModel(lifetime, protocol);
    ((JetBrains.Rd.Tasks.RdCall<MakeWritableRequest, MakeWritableResponse>)ensureWritable.MakeWritable).SetSync(_ =>
      new MakeWritableResponse(null, RdMakeWritableResultKind.SUCCESS));
    port = wire.Port;
    return protocol;
  }

  // A solution file of one project (App\App.csproj) in the folder.
  private static string WriteSolution(string folder, string projectText)
  {
    Directory.CreateDirectory(Path.Combine(folder, "App"));
    File.WriteAllText(Path.Combine(folder, "App", "App.csproj"), projectText);
    var guid = Guid.NewGuid().ToString().ToUpperInvariant();
    File.WriteAllText(Path.Combine(folder, "Folder.sln"),
      "\r\nMicrosoft Visual Studio Solution File, Format Version 12.00\r\n" +
      $"Project(\"{{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}}\") = \"App\", \"App\\App.csproj\", \"{{{guid}}}\"\r\nEndProject\r\n" +
      "Global\r\n\tGlobalSection(SolutionConfigurationPlatforms) = preSolution\r\n\t\tDebug|Any CPU = Debug|Any CPU\r\n\tEndGlobalSection\r\n" +
      $"\tGlobalSection(ProjectConfigurationPlatforms) = postSolution\r\n\t\t{{{guid}}}.Debug|Any CPU.ActiveCfg = Debug|Any CPU\r\n\t\t{{{guid}}}.Debug|Any CPU.Build.0 = Debug|Any CPU\r\n\tEndGlobalSection\r\nEndGlobal\r\n");
    return Path.Combine(folder, "Folder.sln");
  }

  // Project structure: Docker Compose support enabled on a project writes its Dockerfile and the
  // solution's docker-compose.yml, which joins a new "Solution Items" folder of the solution file;
  // a second time, the compose file gets the service appended and the folder is not added again.
  [Fact]
  public void AddsTheComposeFileToTheSolutionItemsFolder()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var solutionFile = WriteSolution(folder, ConsoleProject);
    using var definition = Lifetime.Define();
    Ide(definition.Lifetime, out var port);
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder, port);
    var app = solution.GetAllProjects().Single();
    var manager = container.GetComponent<DockerComposeGenerationManager>();

    manager.EnableDockerCompose(app, DockerTargetPlatform.Linux);
    Assert.True(File.Exists(Path.Combine(folder, "App", "Dockerfile")));
    var compose = File.ReadAllText(Path.Combine(folder, "docker-compose.yml"));
    Assert.Contains("services:", compose);
    Assert.Contains("App/Dockerfile", compose);
    var sln = File.ReadAllText(solutionFile);
    Assert.Contains("= \"Solution Items\", \"Solution Items\"", sln);
    Assert.Contains("ProjectSection(SolutionItems) = preProject", sln);
    Assert.Contains("docker-compose.yml = docker-compose.yml", sln);
    var items = Assert.Single(solution.GetProjectsByName("Solution Items"));
    Assert.True(items.IsSolutionFolder());

    manager.EnableDockerCompose(app, DockerTargetPlatform.Linux);
    Assert.True(File.ReadAllText(Path.Combine(folder, "docker-compose.yml")).Length > compose.Length);
    Assert.Single(File.ReadAllLines(solutionFile), line => line.Contains("\"Solution Items\""));
  }

  // Run configurations: the gutter mark of a program's top-level code lists the IDE's saved
  // configuration of the project, and offers the IDE's launch-settings templates once for each
  // launch profile and executor that has no configuration yet; choosing one asks the IDE to create
  // the configuration of that profile and run it.
  [Fact]
  public void OffersTheLaunchProfilesOfAProgramAsRunConfigurations()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var projectFile = Path.Combine(folder, "App.csproj");
    File.WriteAllText(projectFile, ConsoleProject);
    File.WriteAllText(Path.Combine(folder, "Program.cs"), "System.Console.WriteLine(\"Hi\");");
    Directory.CreateDirectory(Path.Combine(folder, "Properties"));
    File.WriteAllText(Path.Combine(folder, "Properties", "launchSettings.json"),
      "{ \"profiles\": { \"App\": { \"commandName\": \"Project\" }, \"Https\": { \"commandName\": \"Project\", \"commandLineArgs\": \"--https\" } } }");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var protocol = Ide(lifetime, out var port, out var scheduler);
    var run = new RunConfigurationExecutorDescriptor("Run", "Run");
    var debug = new RunConfigurationExecutorDescriptor("Debug", "Debug");
    var created = new List<RunConfigurationTemplate>();
    var solutionModel = new SolutionModel(lifetime, protocol);
    solutionModel.Solutions.View(lifetime, (_, _, ideSolution) =>
    {
      var model = ideSolution.GetRunConfigurationModel();
      model.CreateAndRun.SetSync(template => { lock (created) created.Add(template); return true; });
      model.Templates.Value = new List<RunConfigurationTemplate>
      {
        new(run, "LaunchSettings", new List<string> { "Console" }, new List<RunConfigurationTemplateEntry>()),
        new(debug, "LaunchSettings", new List<string> { "Console" }, new List<RunConfigurationTemplateEntry>())
      };
      model.Configurations.Value = new List<RunConfiguration>
      {
        new RunConfigurationExt("App", "LaunchSettings", run, projectFile,
          new List<RunConfigurationEntry> { new(RunConfigurationEntryKey.CustomCommandLine, "App") })
      };
    });
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, port);
    var host = solution.GetComponent<JetBrains.Rider.Backend.Features.RunConfiguration.RunConfigurationHost>();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => host.AvailableConfigurations.Count == 0 || host.AvailableTemplates.Count == 0, TimeSpan.FromSeconds(30));
    var project = solution.GetAllProjects().Single();
    var marker = new JetBrains.Rider.Backend.Features.RunMarkers.BasicRunMarkerHighlighting(project, "Program", null, "Run",
      JetBrains.DocumentModel.DocumentRange.InvalidRange, project.TargetFrameworkIds.Single());
    var highlighter = new JetBrains.TextControl.DocumentMarkup.DocumentMarkup(null).AddHighlighter(new JetBrains.Util.TextRange(0), "Run", 0, marker);

    var items = new JetBrains.Rider.Backend.Features.RunMarkers.RunMarkerGutterMarkImpls.TopLevelCodeProgramRunMarkerGutterMark()
      .GetBulbMenuItems(highlighter).ToList();
    Assert.Equal(4, items.Count);
    Assert.Equal("Run 'App'", items[0].Text.Text);
    foreach (var item in items.Skip(1)) item.Executable.Execute();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => { lock (created) return created.Count < 3; }, TimeSpan.FromSeconds(30));
    string Entry(RunConfigurationTemplate template, RunConfigurationTemplateKey key) => template.Entries.Single(e => e.Key == key).Value;
    Assert.Equal(new[] { "Debug App", "Debug App: Https", "Run App: Https" },
      created.Select(t => $"{t.Executor.Id} {Entry(t, RunConfigurationTemplateKey.Name)}").OrderBy(n => n));
    Assert.All(created, t => Assert.Equal(projectFile, Entry(t, RunConfigurationTemplateKey.Project)));
  }

  // The gutter mark of a program of one file, where no provider makes templates, offers to create
  // and run the IDE's file-based program template alone, not its templates of other types.
  [Fact]
  public void OffersOnlyTheFileBasedProgramTemplateForAProgramOfOneFile()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), ConsoleProject);
    var program = Path.Combine(folder, "Program.cs");
    File.WriteAllText(program, "System.Console.WriteLine(\"Hi\");");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var protocol = Ide(lifetime, out var port, out _);
    var run = new RunConfigurationExecutorDescriptor("Run", "Run");
    var created = new List<RunConfigurationTemplate>();
    var solutionModel = new SolutionModel(lifetime, protocol);
    solutionModel.Solutions.View(lifetime, (_, _, ideSolution) =>
    {
      var model = ideSolution.GetRunConfigurationModel();
      model.CreateAndRun.SetSync(template => { lock (created) created.Add(template); return true; });
      model.Templates.Value = new[] { "DotNetProject", "DotNetStaticMethod", "RunDotNetFile" }
        .Select(type => new RunConfigurationTemplate(run, type, new List<string> { "NetCoreApp" }, new List<RunConfigurationTemplateEntry>())).ToList();
    });
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, port);
    var host = solution.GetComponent<JetBrains.Rider.Backend.Features.RunConfiguration.RunConfigurationHost>();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => host.AvailableTemplates.Count == 0, TimeSpan.FromSeconds(30));
    var project = solution.GetAllProjects().Single();
    var marker = new JetBrains.Rider.Backend.Features.RunMarkers.FileBasedProgramRunMarkerHighlighting(project, JetBrains.Util.VirtualFileSystemPath.Parse(program, JetBrains.Util.InteractionContext.SolutionContext),
      null, "Run", JetBrains.DocumentModel.DocumentRange.InvalidRange, project.TargetFrameworkIds.Single());
    var highlighter = new JetBrains.TextControl.DocumentMarkup.DocumentMarkup(null).AddHighlighter(new JetBrains.Util.TextRange(0), "Run", 0, marker);

    var items = new JetBrains.Rider.Backend.Features.RunMarkers.RunMarkerGutterMarkImpls.FileBasedProgramRunMarkerGutterMark().GetBulbMenuItems(highlighter).ToList();
    Assert.Single(items).Executable.Execute();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => { lock (created) return created.Count == 0; }, TimeSpan.FromSeconds(30));
    lock (created) Assert.Equal("RunDotNetFile", Assert.Single(created).TypeId);
  }

  // The IDE's side of the protocol with the solution it is told of, once the backend opened the folder.
  internal static (Solution, IScheduler, ISolution) OpenWithIde(Lifetime lifetime, string folder)
  {
    var protocol = Ide(lifetime, out var port, out var scheduler);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    solutionModel.Solutions.View(lifetime, (_, _, opened) => ideSolution = opened);
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, TimeSpan.FromSeconds(30));
    return (ideSolution, scheduler, solution);
  }

  // Restore and reload: a project file changed on disk (another target framework, a package added)
  // is read anew when the project's properties are asked to be updated, and the project model has
  // the new framework and package; the listener of the solution host's updates signals the project.
  [Fact]
  public void ReloadsAProjectWhoseFileChanged()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var projectFile = Path.Combine(folder, "App.csproj");
    File.WriteAllText(projectFile, ConsoleProject.Replace("net10.0", "net8.0"));
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = (JetBrains.ProjectModel.Impl.ProjectImpl)solution.GetAllProjects().Single();
    Assert.Equal("net8.0", project.TargetFrameworkIds.Single().PresentableString);
    var updated = new System.Collections.Concurrent.ConcurrentQueue<JetBrains.ProjectModel.IProject>();
    solution.GetComponent<JetBrains.Rider.Backend.Features.Xamarin.ProjectUpdatedListener>().Updated.Advise(definition.Lifetime, updated.Enqueue);

    File.WriteAllText(projectFile, ConsoleProject.Replace("</Project>",
      "<ItemGroup><PackageReference Include=\"Newtonsoft.Json\" Version=\"13.0.3\" /></ItemGroup></Project>"));
    solution.GetComponent<JetBrains.Rider.Backend.Features.ProjectModel.Interop.RiderProjectPropertiesUpdater>().RequestProjectPropertiesUpdate(project);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => project.TargetFrameworkIds.Single().PresentableString != "net10.0", TimeSpan.FromSeconds(60));
    Assert.Equal("net10.0", project.TargetFrameworkIds.Single().PresentableString);
    Assert.Contains("Newtonsoft.Json", project.PackageReferences);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => updated.IsEmpty, TimeSpan.FromSeconds(10));
    Assert.Same(project, Assert.Single(updated));
  }

  // Live file tracking: a XAML file of a project changed on disk reloads the project, as the XAML
  // reload policy says, which first deletes the markup compiler's caches of the project's
  // intermediate folders (asked for any item); a change of a C# file reloads nothing.
  [Fact]
  public void ReloadsAProjectWhoseXamlFileChanged()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), ConsoleProject.Replace("</Project>",
      "<ItemGroup><None Include=\"View.xaml\" /><None Include=\"Code.cs\" /></ItemGroup></Project>"));
    File.WriteAllText(Path.Combine(folder, "View.xaml"), "<UserControl />");
    File.WriteAllText(Path.Combine(folder, "Code.cs"), "class Code { }");
    var intermediate = Directory.CreateDirectory(Path.Combine(folder, "obj", "Debug", "net10.0")).FullName;
    File.WriteAllText(Path.Combine(intermediate, "App_MarkupCompile.cache"), "");
    File.WriteAllText(Path.Combine(intermediate, "App.AssemblyInfo.cs"), "");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var updated = new System.Collections.Concurrent.ConcurrentQueue<JetBrains.ProjectModel.IProject>();
    solution.GetComponent<JetBrains.Rider.Backend.Features.Xamarin.ProjectUpdatedListener>().Updated.Advise(definition.Lifetime, updated.Enqueue);

    File.WriteAllText(Path.Combine(folder, "Code.cs"), "class Code { int x; }");
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => updated.IsEmpty, TimeSpan.FromSeconds(3));
    Assert.Empty(updated);

    File.WriteAllText(Path.Combine(intermediate, "App_MarkupCompile.cache"), "");
    File.WriteAllText(Path.Combine(folder, "View.xaml"), "<UserControl x:Name=\"View\" />");
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => updated.IsEmpty, TimeSpan.FromSeconds(30));
    Assert.Same(solution.GetAllProjects().Single(), updated.First());
    Assert.False(File.Exists(Path.Combine(intermediate, "App_MarkupCompile.cache")));
    Assert.True(File.Exists(Path.Combine(intermediate, "App.AssemblyInfo.cs")));
  }

  // Refactorings: a rename of a project, as the platform's refactoring runs it through the
  // product's support, tells the IDE a rename is on, gives the project its new name and project file
  // in the solution file and tells the IDE of the project renamed, under the new name.
  [Fact]
  public void RenamesAProjectInTheSolutionFile()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var solutionFile = WriteSolution(folder, ConsoleProject);
    using var definition = Lifetime.Define();
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var support = container.GetComponent<JetBrains.MelbeTra.Refactorings.RenameProject.RenameProjectSupport>();
    var model = new JetBrains.MelbeTra.Refactorings.RenameProject.RenameProjectDataModel(solution.GetAllProjects().Single(), "Tool");
    var tasks = JetBrains.MelbeTra.Feature.Services.Protocol.ProjectModelExtensions.GetProtocolSolution(solution).GetProjectModelTasks();

    support.OnStart(model);
    Assert.True(tasks.IsActiveProjectRename.Value);
    Assert.False(support.HasProjectInSolution(model, "Tool"));
    // The platform's rename moves the project file before the solution's step.
    File.Move(model.OldProjectFile.FullPath, model.NewProjectFile.FullPath);
    var action = support.CreateRenameInSolutionAction(model);
    action.Commit();
    model.NewProject = action.GetNewProject();
    support.OnSuccessfulFinish(model, new JetBrains.Application.Progress.NullProgressIndicator());
    support.OnFinish(model);

    Assert.False(tasks.IsActiveProjectRename.Value);
    Assert.Equal("Tool", model.NewProject.Name);
    Assert.Contains("= \"Tool\", \"App\\Tool.csproj\"", File.ReadAllText(solutionFile));
    Assert.True(support.HasProjectInSolution(model, "Tool"));
  }

  // Refactorings: the rename of a solution folder, whose workflow the platform's rename finds through
  // the product's provider: its page asks for a name other than the folder's, and the name typed
  // into the page's text box becomes the folder's in the solution file and in the solution.
  [Fact]
  public void RenamesASolutionFolderThroughItsPage()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var solutionFile = WriteSolution(folder, ConsoleProject);
    File.WriteAllText(solutionFile, File.ReadAllText(solutionFile).Replace("Global\r\n",
      "Project(\"{2150E333-8FDC-42A3-9474-1A3956D46DE8}\") = \"Tools\", \"Tools\", \"{6A2E7C1B-0F1D-4F5B-9D43-3C1E2B5A7D10}\"\r\nEndProject\r\nGlobal\r\n"));
    using var definition = Lifetime.Define();
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var context = JetBrains.Application.DataContext.DataContexts.Instance.CreateWithDataRules(definition.Lifetime, new Dictionary<string, object>
    {
      [JetBrains.ProjectModel.DataContext.ProjectModelDataConstants.SOLUTION.Name] = solution,
      [JetBrains.ProjectModel.DataContext.ProjectModelDataConstants.PROJECT_MODEL_ELEMENT.Name] = Assert.Single(solution.GetProjectsByName("Tools"))
    });
    var workflow = Assert.Single(container.GetComponent<RenameSolutionFolderWorkflowProvider>().CreateWorkflow(context));

    Assert.True(workflow.Initialize(context));
    var page = (RenameSolutionFolderPage)((JetBrains.RdBackend.Common.Features.Refactorings.Common.Obsolete.SequencePages)workflow.FirstPendingRefactoringPage).Current;
    var nameBox = ((JetBrains.Rider.Model.UIAutomation.BeGrid)((JetBrains.Rider.Model.UIAutomation.BeGrid)page.GetPageContent()).Items.Single())
      .Items.OfType<JetBrains.Rider.Model.UIAutomation.BeTextBox>().Single();
    Assert.Equal(JetBrains.Rider.Model.UIAutomation.ValidationStates.Required, nameBox.ValidationResult.Value.State);
    nameBox.Text.Value = "Build Tools";
    Assert.True(workflow.Execute(JetBrains.Application.Progress.NullProgressIndicator.Create()));
    workflow.SuccessfulFinish(JetBrains.Application.Progress.NullProgressIndicator.Create());

    Assert.Contains("= \"Build Tools\", \"Build Tools\"", File.ReadAllText(solutionFile));
    Assert.True(Assert.Single(solution.GetProjectsByName("Build Tools")).IsSolutionFolder());
    Assert.Empty(solution.GetProjectsByName("Tools"));
  }

  // Refactorings: the safe delete of a project that the project view selected, run through the
  // product's helper: the other project's reference to it leaves its project file, the project leaves
  // the solution file and the solution (the listener of the solution host's updates signals its mark),
  // and its folder is deleted by the IDE, asked over the file system model.
  [Fact]
  public void SafeDeletesAReferencedProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var solutionFile = WriteSolution(folder, ConsoleProject.Replace("</Project>", "<ItemGroup><ProjectReference Include=\"..\\Lib\\Lib.csproj\" /></ItemGroup></Project>"));
    Directory.CreateDirectory(Path.Combine(folder, "Lib"));
    File.WriteAllText(Path.Combine(folder, "Lib", "Lib.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    File.WriteAllText(solutionFile, File.ReadAllText(solutionFile).Replace("Global\r\n",
      "Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"Lib\", \"Lib\\Lib.csproj\", \"{0B6F3E2A-5C4D-4E8F-9A1B-2C3D4E5F6A7B}\"\r\nEndProject\r\nGlobal\r\n"));
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = OpenWithIde(definition.Lifetime, folder);
    var deleted = new List<string>();
    using var handlerSet = new System.Threading.ManualResetEventSlim();
    scheduler.Queue(() =>
    {
      ideSolution.GetFileSystemModel().Delete.SetSync(request =>
      {
        deleted.Add(request.Path);
        Directory.Delete(request.Path, true);
        return JetBrains.Core.Unit.Instance;
      });
      handlerSet.Set();
    });
    handlerSet.Wait();
    var lib = solution.GetAllProjects().Single(project => project.Name == "Lib");
    var removed = new List<JetBrains.ProjectModel.ProjectsHost.IProjectMark>();
    solution.GetComponent<JetBrains.Rider.Backend.Features.Xamarin.ProjectUpdatedListener>().Removed.Advise(definition.Lifetime, removed.Add);
    var context = JetBrains.Application.DataContext.DataContexts.Instance.CreateWithDataRules(definition.Lifetime, new Dictionary<string, object>
    {
      [JetBrains.RdBackend.Common.Features.DataContext.RiderProjectModelDataConstants.PROJECT_MARKS.Name] = new[] { lib.GetProjectMark() }
    });
    var helper = JetBrains.MelbeTra.Resources.Shell.Shell.Instance.GetComponent<JetBrains.MelbeTra.Refactorings.SafeDeleteProjects.SafeDeleteProjectsHelper>();
    var workflow = new JetBrains.MelbeTra.Refactorings.SafeDeleteProjects.SafeDeleteProjectsWorkflow(solution, helper) { DeleteFiles = true };

    Assert.True(workflow.Initialize(context));
    Assert.True(workflow.Execute(JetBrains.Application.Progress.NullProgressIndicator.Create()));

    Assert.DoesNotContain("Lib", File.ReadAllText(solutionFile));
    Assert.DoesNotContain("ProjectReference", File.ReadAllText(Path.Combine(folder, "App", "App.csproj")));
    Assert.Equal("App", Assert.Single(solution.GetAllProjects()).Name);
    Assert.Equal("Lib", Assert.Single(removed).Name);
    Assert.Equal(Path.Combine(folder, "Lib"), Assert.Single(scheduler.OnIde(() => deleted.ToList())));
    Assert.False(Directory.Exists(Path.Combine(folder, "Lib")));
  }

  // Web and IIS settings: the IDE asks for the web.config of an ASP.NET Core site (the in-process
  // module runs the project's program, by its path below the project, with the variables asked
  // for) and for the IIS address of a classic web project (the IISUrl its project file keeps).
  [Fact]
  public void AnswersTheIdesIisSettingsOfWebProjects()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Site"));
    var siteFile = Path.Combine(folder, "Site", "Site.csproj");
    File.WriteAllText(siteFile, "<Project Sdk=\"Microsoft.NET.Sdk.Web\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    Directory.CreateDirectory(Path.Combine(folder, "Classic"));
    var classicFile = Path.Combine(folder, "Classic", "Classic.csproj");
    File.WriteAllText(classicFile, "<Project ToolsVersion=\"15.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
      "<PropertyGroup><TargetFrameworkVersion>v4.8</TargetFrameworkVersion></PropertyGroup><ProjectExtensions><VisualStudio>" +
      "<FlavorProperties GUID=\"{349c5851-65df-11da-9384-00065b846f21}\"><WebProjectProperties><IISUrl>http://localhost:5123/</IISUrl>" +
      "</WebProjectProperties></FlavorProperties></VisualStudio></ProjectExtensions></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, _) = OpenWithIde(definition.Lifetime, folder);

    ProjectTemplatesTests.Call(scheduler, ideSolution.GetIisModel().CreateAspNetCoreIisApplicationConfig, new RdCreateAspNetCoreIisApplicationConfigRequest(
      siteFile, Path.Combine(folder, "Site"), new[] { new IisEnvironmentVariable("ASPNETCORE_ENVIRONMENT", "Development") }));
    var webConfig = System.Xml.Linq.XDocument.Load(Path.Combine(folder, "Site", "Web.Config"));
    var aspNetCore = webConfig.Descendants("aspNetCore").Single();
    Assert.Equal(Path.Combine("bin", "Debug", "net10.0", "Site" + (OperatingSystem.IsWindows() ? ".exe" : "")), (string)aspNetCore.Attribute("processPath"));
    Assert.Equal("Development", (string)aspNetCore.Descendants("environmentVariable").Single().Attribute("value"));
    Assert.Equal("http://localhost:5123/", ProjectTemplatesTests.Call(scheduler, ideSolution.GetIisProjectModel().GetIisUrl, new RdIisUrlRequest(classicFile)));
  }

  // Web settings: the IDE adds a transformation file of the Release configuration beside a web
  // project's Web.config (the project file nests it there), previews the configuration as the
  // transformation makes it, then has the configuration file written so.
  [Fact]
  public void TransformsAWebConfigAsTheIdeAsks()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Site"));
    var projectFile = Path.Combine(folder, "Site", "Site.csproj");
    File.WriteAllText(projectFile, "<Project ToolsVersion=\"15.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
      "<PropertyGroup><TargetFrameworkVersion>v4.8</TargetFrameworkVersion></PropertyGroup><ItemGroup><Content Include=\"Web.config\" /></ItemGroup></Project>");
    var webConfig = Path.Combine(folder, "Site", "Web.config");
    File.WriteAllText(webConfig, "<configuration><system.web><compilation debug=\"true\" targetFramework=\"4.8\" /></system.web></configuration>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = OpenWithIde(definition.Lifetime, folder);
    var project = (JetBrains.ProjectModel.Impl.ProjectImpl)solution.GetAllProjects().Single();
    var configItem = project.FindProjectItemsByLocation(JetBrains.Util.VirtualFileSystemPath.Parse(webConfig, JetBrains.Util.InteractionContext.Local)).Single();
    var configId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(configItem);
    var model = ideSolution.GetXdtModel();

    var transformId = ProjectTemplatesTests.Call(scheduler, model.AddXdtTransformation, new AddXdtTransformationCommand(configId, "Web.Release.config", "Release"));
    Assert.Contains("xdt:Transform=\"RemoveAttributes(debug)\"", File.ReadAllText(Path.Combine(folder, "Site", "Web.Release.config")));
    Assert.Contains("<DependentUpon>Web.config</DependentUpon>", File.ReadAllText(projectFile));
    var preview = ProjectTemplatesTests.Call(scheduler, model.PreviewXdtTransformation, new PreviewXdtTransformationCommand(configId, transformId)).Text;
    Assert.DoesNotContain("debug=", preview);
    Assert.Contains("targetFramework=\"4.8\"", preview);
    ProjectTemplatesTests.Call(scheduler, model.PerformXdtTransformation, new PerformXdtTransformationCommand(configId, transformId));
    Assert.Equal(preview, File.ReadAllText(webConfig).Trim());
  }

  // A project's properties: the IDE opens the properties of a WiX project (by its id in the project
  // view) and gets the WiX settings tab beside the General tab, with its sections.
  [Fact]
  public void OpensTheWixSettingsOfAWixProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Setup.wixproj"),
      "<Project><PropertyGroup><OutputType>Package</OutputType><IncludeSearchPaths>include</IncludeSearchPaths></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = OpenWithIde(definition.Lifetime, folder);
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(solution.GetAllProjects().Single());
    var model = ideSolution.GetEditProjectPropertiesModel();

    var sessionId = ProjectTemplatesTests.Call(scheduler, model.Open, projectId);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => model.Sessions.TryGetValue(sessionId, out var session) && session.TabGroups.Any(g => g.Tabs.Count > 1)), TimeSpan.FromSeconds(30));
    var tabs = scheduler.OnIde(() => model.Sessions[sessionId].TabGroups.First().Tabs.ToList());
    Assert.Equal(new[] { "General", "WiXSettings_Text" }, tabs.Select(t => t.Title));
    var wix = tabs[1];
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => wix.Content.Maybe.Value?.Sections.Count) is null or 0, TimeSpan.FromSeconds(10));
    Assert.Equal(new[] { "AdditionalToolOptions_Caption", "Paths_SectionTitle" }, scheduler.OnIde(() => wix.Content.Value.Sections.ToList()).Select(section => section.Title));
  }

  // The project view of a WiX project: its references builder reads the project references and the
  // WiX extensions of the .wixproj (an extension's assembly name from the file its hint path names,
  // read relative to the project's folder even with a leading backslash, else the file's name), and
  // the IDE's view shows them under the project's dependencies, the projects in their folder and the
  // extensions in the WiX extensions' folder.
  [Fact]
  public void ShowsTheReferencesOfAWixProjectInItsFolders()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "ext"));
    File.Copy(typeof(ProjectModelJobsTests).Assembly.Location, Path.Combine(folder, "ext", "UI.dll"));
    File.WriteAllText(Path.Combine(folder, "Setup.wixproj"), "<Project><PropertyGroup><OutputType>Package</OutputType></PropertyGroup><ItemGroup>" +
      "<ProjectReference Include=\"..\\App\\App.csproj\" /><WixExtension Include=\"UI\"><HintPath>\\ext\\UI.dll</HintPath></WixExtension>" +
      "<WixExtension Include=\"Util\"><HintPath>ext\\WixUtil.dll</HintPath></WixExtension></ItemGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = OpenWithIde(definition.Lifetime, folder);
    var items = ideSolution.GetProjectModelView().Items;
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(solution.GetAllProjects().Single());
    IEnumerable<string> Under(int parent) => scheduler.OnIde(() => items.Where(item => item.Value.ParentId == parent).Select(item => item.Value.Name).OrderBy(name => name).ToList());
    int Id(int parent, string name) => scheduler.OnIde(() => items.Single(item => item.Value.ParentId == parent && item.Value.Name == name).Key);

    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => items.Values.Any(item => item.Name == "Dependencies")), TimeSpan.FromSeconds(30));
    var dependencies = Id(projectId, "Dependencies");
    Assert.Equal(new[] { "Projects", "WixProjectExtensionsFolder_Text" }, Under(dependencies));
    Assert.Equal(new[] { "App" }, Under(Id(dependencies, "Projects")));
    Assert.Equal(new[] { "Backend.Tests", "WixUtil" }, Under(Id(dependencies, "WixProjectExtensionsFolder_Text")));
  }

  // A Visual Basic project's properties: the General tab has the language section of the VB provider
  // (the language versions, the project's one chosen, and the Option switches with their defaults
  // where the project sets none); the inspections' tab has the VB language level. Applied, the Option
  // chosen is written into the project file and the level into the project's settings.
  [Fact]
  public void EditsTheLanguageItemsOfAVisualBasicProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var projectFile = Path.Combine(folder, "App.vbproj");
    File.WriteAllText(projectFile, "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework>" +
      "<LangVersion>16.9</LangVersion><OptionStrict>On</OptionStrict></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = OpenWithIde(definition.Lifetime, folder);
    var project = solution.GetAllProjects().Single();
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(project);
    var model = ideSolution.GetEditProjectPropertiesModel();

    var sessionId = ProjectTemplatesTests.Call(scheduler, model.Open, projectId);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => model.Sessions.TryGetValue(sessionId, out var opened) && opened.TabGroups.Any(g => g.Tabs.Any(t => t.Title == "Inspections" && t.Content.Maybe.HasValue))),
      TimeSpan.FromSeconds(30));
    var session = scheduler.OnIde(() => model.Sessions[sessionId]);
    var tabs = scheduler.OnIde(() => session.TabGroups.First().Tabs.ToList());
    var language = scheduler.OnIde(() => tabs[0].Content.Value.Sections.Single(section => section.Title == "Language").Items.Cast<RdEditPropertyItemComboBox>().ToDictionary(item => item.Id));
    Assert.Equal(new[] { "LangVersion", "OptionExplicit", "OptionStrict", "OptionInfer", "OptionCompare" }, language.Keys);
    Assert.Equal(new[] { "default", "latest", "16.9", "16" }, language["LangVersion"].Values.Take(4).Select(value => value.Id));
    Assert.Equal("16.9", scheduler.OnIde(() => language["LangVersion"].Value.Value.Id));
    Assert.Equal(new[] { "On", "On", "Off", "Binary" }, scheduler.OnIde(() => new[] { "OptionExplicit", "OptionStrict", "OptionInfer", "OptionCompare" }.Select(id => language[id].Value.Value.Id).ToList()));
    var level = scheduler.OnIde(() => (RdEditPropertyItemComboBox)tabs.Single(tab => tab.Title == "Inspections").Content.Value.Sections.Single().Items.Single());
    Assert.Equal("Default", scheduler.OnIde(() => level.Value.Value.Id));

    scheduler.Queue(() =>
    {
      language["OptionStrict"].Value.Value = language["OptionStrict"].Values.Single(value => value.Id == "Off");
      level.Value.Value = level.Values.Single(value => value.Id == "VB15");
    });
    Assert.True(ProjectTemplatesTests.Call(scheduler, session.Apply, JetBrains.Core.Unit.Instance));
    Assert.Contains("<OptionStrict>Off</OptionStrict>", File.ReadAllText(projectFile));
    Assert.Equal(JetBrains.MelbeTra.Psi.VB.Impl.MelbeTraSettingsVBLanguageLevel.VB15,
      JetBrains.MelbeTra.Feature.Services.VB.PropertiesExtender.VBLanguageProperty.GetVBLanguageProperty(project));
  }

  // A program of one file from the IDE's template: made on the solution's node, the file is named after
  // the node beside the solution file and joins the solution's "Solution Items" folder (level 0); the
  // same name again makes nothing; made on an external folder outside the solution, it is only written
  // (level -1).
  [Fact]
  public void MakesAFileBasedProgramOnTheSolutionAndOnAnExternalFolder()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var solutionFile = WriteSolution(folder, ConsoleProject);
    var external = Directory.CreateTempSubdirectory("external").FullName;
    using var definition = Lifetime.Define();
    var (_, _, solution) = OpenWithIde(definition.Lifetime, folder);
    var handler = solution.GetComponent<JetBrains.Rider.Backend.Features.ProjectModel.FileTemplates.FileBasedAppFileTemplateHandler>();
    RdFileBasedAppCreated Create(RdProjectModelEntity entity)
    {
      var task = handler.CreateSingleRunFileFromSolutionHandlerAsync(definition.Lifetime, entity);
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !task.IsCompleted, TimeSpan.FromSeconds(30));
      return task.Result;
    }

    var created = Create(new RdSolutionRootEntity("Script"));
    Assert.Equal(Path.Combine(folder, "Script.cs"), created.Path.Value);
    Assert.Equal(0, created.FolderLevel);
    Assert.StartsWith("#!/usr/bin/env dotnet", File.ReadAllText(Path.Combine(folder, "Script.cs")));
    Assert.Contains("Script.cs = Script.cs", File.ReadAllText(solutionFile));
    Assert.Null(Create(new RdSolutionRootEntity("Script")));

    var outside = Create(new RdExternalFolderEntity("Tool", new RdPath(external)));
    Assert.Equal(-1, outside.FolderLevel);
    Assert.True(File.Exists(Path.Combine(external, "Tool.cs")));
    Assert.DoesNotContain("Tool.cs", File.ReadAllText(solutionFile));
  }

  // A file made from a file template in a project's folder is added through the solution's new-item
  // helper: with the IDE's settings of CRLF line separators and no byte order mark for new files, it
  // holds the template's text with CRLF line breaks, in UTF-8 without a byte order mark, and joins the project.
  [Fact]
  public void AddsANewFileWithTheLineSeparatorAndEncodingOfTheIdesSettings()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    WriteSolution(folder, ConsoleProject);
    using var definition = Lifetime.Define();
    var protocol = Ide(definition.Lifetime, out var port, out var scheduler);
    var ideSettings = new SettingsModel(definition.Lifetime, protocol);
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder, port);
    scheduler.Queue(() =>
    {
      ideSettings.LineSeparator.Value = LineSeparators.CRLF;
      ideSettings.NoBomForNewFiles.Value = true;
    });
    var settings = solution.GetComponent<SettingsModel>();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !settings.NoBomForNewFiles.HasTrueValue() || !settings.LineSeparator.HasValue(), TimeSpan.FromSeconds(30));
    var project = solution.GetAllProjects().Single(p => p.Name == "App");
    var template = new JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates.Template(Guid.NewGuid()) { Text = "class Added\n{\n}\n" };
    template.CustomProperties["Extension"] = "cs";

    var file = solution.GetComponent<JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates.FileTemplatesManager>()
      .CreateFileFromTemplateAsync("Added", new JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates.ProjectFolderWithLocation(project), template).Result;
    Assert.Equal(project, file.GetProject());
    Assert.Equal("class Added\r\n{\r\n}\r\n", System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(folder, "App", "Added.cs"))));
  }

  // Installing an SDK: the IDE asks the backend which runtime of this machine to download an SDK for.
  [Fact]
  public void TellsTheRuntimeToInstallAnSdkFor()
  {
    using var definition = Lifetime.Define();
    var protocol = Ide(definition.Lifetime, out var port, out var scheduler);
    var model = new InstallSdkModel(definition.Lifetime, protocol);
    BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName, port);

    var runtime = ProjectTemplatesTests.Call(scheduler, (JetBrains.Rd.Tasks.RdCall<JetBrains.Core.Unit, string>)model.GetRuntimeId, JetBrains.Core.Unit.Instance);
    Assert.Equal(System.Runtime.InteropServices.RuntimeInformation.RuntimeIdentifier, runtime);
  }

  // A solution whose projects target a .NET newer than every SDK of this machine asks the IDE, as it
  // opens, to install the SDK of that version's channel.
  [Fact]
  public void AsksTheIdeToInstallTheSdkThatTheProjectsNeed()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net99.0</TargetFramework></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var protocol = Ide(definition.Lifetime, out var port, out var scheduler);
    var model = new InstallSdkModel(definition.Lifetime, protocol);
    RdInstallModel asked = null;
    ((JetBrains.Rd.Tasks.RdCall<RdInstallModel, bool>)model.Install).SetSync(install => { asked = install; return true; });
    // The settings of a folder of the test's own, where no .NET CLI is chosen.
    var previous = Environment.GetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR");
    Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", Directory.CreateTempSubdirectory("settings").FullName);
    try { BackendTests.OpenInProcess(definition.Lifetime, folder, port); }
    finally { Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", previous); }

    JetBrains.Threading.JetDispatcher.RunOrSleep(() => asked == null, TimeSpan.FromSeconds(60));
    Assert.Equal("99.0", asked.Channel);
    Assert.Null(asked.Version);
  }

  // File-based programs: the IDE shows a program of one C# file, and the backend tells it the
  // project that the SDK makes for the file.
  [Fact]
  public void GeneratesTheProjectOfAFileBasedProgram()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var program = Path.Combine(folder, "hello.cs");
    File.WriteAllText(program, "System.Console.WriteLine(\"hello\");");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, _) = OpenWithIde(definition.Lifetime, folder);
    var data = new RdFileBasedProgramProjectData();

    scheduler.Queue(() => ideSolution.GetFileBasedProgramModel().FileBasedProgramProjects.Add(new RdFileBasedProgramSource(new RdPath(program)), data));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => data.ProjectFilePath.Maybe.ValueOrDefault) == null, TimeSpan.FromSeconds(60));

    var project = scheduler.OnIde(() => data.ProjectFilePath.Value);
    Assert.False(project.Failed);
    Assert.Equal("hello.csproj", Path.GetFileName(project.ProjectFilePath.Value));
    Assert.Contains($"<EntryPointFilePath>{program}</EntryPointFilePath>", File.ReadAllText(project.ProjectFilePath.Value));
  }
  // Web references: the project view shows a project's WCF web reference (a folder of its connected
  // services that records one) under its name; the IDE's update of it hands on to the WCF client
  // tool, and where the tool cannot run, the request faults with why.
  [Fact]
  public void UpdatesAWebReferenceThroughTheClientTool()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    WriteSolution(folder, ConsoleProject);
    var reference = Path.Combine(folder, "App", "Connected Services", "Weather");
    Directory.CreateDirectory(reference);
    File.WriteAllText(Path.Combine(reference, "ConnectedService.json"), "{\"ExtendedData\":{\"inputs\":[\"http://localhost:1/Weather.svc\"]}}");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, _) = OpenWithIde(definition.Lifetime, folder);
    var items = ideSolution.GetProjectModelView().Items;
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => items.Values.Any(item => item.Name == "Weather")), TimeSpan.FromSeconds(30));
    var id = scheduler.OnIde(() => items.Single(item => item.Value.Name == "Weather").Key);

    JetBrains.Rd.Tasks.IRdTask<JetBrains.Core.Unit> task = null;
    scheduler.Queue(() => task = ideSolution.GetProjectModelTasks().UpdateWebReference.Start(new RdUpdateWebReferenceCommand(id)));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => task == null || !task.Result.HasValue, TimeSpan.FromMinutes(2));
    Assert.Equal(JetBrains.Rd.Tasks.RdTaskStatus.Faulted, task.Result.Value.Status);
    Assert.Contains("dotnet-svcutil", task.Result.Value.Error.ReasonMessage);
  }

  // Custom tools: the IDE asks for the tools of a project's file (no tool takes a C# file) and runs
  // them; an id that the project view does not know faults the request (no result).
  [Fact]
  public void ListsAndRunsTheCustomToolsOfAFile()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    WriteSolution(folder, "<Project ToolsVersion=\"15.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><ItemGroup><Compile Include=\"Program.cs\" /></ItemGroup></Project>");
    var program = Path.Combine(folder, "App", "Program.cs");
    File.WriteAllText(program, "System.Console.WriteLine();");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = OpenWithIde(definition.Lifetime, folder);
    var file = solution.GetAllProjects().Single().FindProjectItemsByLocation(JetBrains.Util.VirtualFileSystemPath.Parse(program, JetBrains.Util.InteractionContext.Local)).Single();
    var fileId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(file);
    var tasks = ideSolution.GetProjectModelTasks();

    Assert.Empty(ProjectTemplatesTests.Call(scheduler, tasks.GetCustomTools, new RdCustomToolCommand(new List<int> { fileId })).Tools);
    ProjectTemplatesTests.Call(scheduler, tasks.ExecuteCustomTool, new RdCustomToolCommand(new List<int> { fileId }));
    Assert.Null(ProjectTemplatesTests.Call(scheduler, tasks.GetCustomTools, new RdCustomToolCommand(new List<int> { -1 })));
  }

  // Custom tools: the settings generator, asked by the IDE for a .settings file its item names,
  // writes the designer class of its settings and declares and fills their section of App.config.
  [Fact]
  public void GeneratesTheCodeOfASettingsFile()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    WriteSolution(folder, "<Project ToolsVersion=\"15.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><ItemGroup>" +
      "<None Include=\"Properties\\Settings.settings\"><Generator>SettingsSingleFileGenerator</Generator></None>" +
      "<Compile Include=\"Properties\\Settings.Designer.cs\" /><None Include=\"App.config\" /></ItemGroup></Project>");
    var settings = Path.Combine(folder, "App", "Properties", "Settings.settings");
    Directory.CreateDirectory(Path.GetDirectoryName(settings));
    File.WriteAllText(settings, "<?xml version='1.0' encoding='utf-8'?><SettingsFile xmlns=\"http://schemas.microsoft.com/VisualStudio/2004/01/settings\" " +
      "GeneratedClassNamespace=\"App.Properties\" GeneratedClassName=\"Settings\"><Settings>" +
      "<Setting Name=\"Greeting\" Type=\"System.String\" Scope=\"User\"><Value Profile=\"(Default)\">Hello</Value></Setting>" +
      "</Settings></SettingsFile>");
    var designer = Path.Combine(folder, "App", "Properties", "Settings.Designer.cs");
    File.WriteAllText(designer, "");
    var appConfig = Path.Combine(folder, "App", "App.config");
    File.WriteAllText(appConfig, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration></configuration>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = OpenWithIde(definition.Lifetime, folder);
    var file = solution.GetAllProjects().Single().FindProjectItemsByLocation(JetBrains.Util.VirtualFileSystemPath.Parse(settings, JetBrains.Util.InteractionContext.Local)).Single();
    var fileId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(file);
    var tasks = ideSolution.GetProjectModelTasks();

    Assert.Single(ProjectTemplatesTests.Call(scheduler, tasks.GetCustomTools, new RdCustomToolCommand(new List<int> { fileId })).Tools);
    ProjectTemplatesTests.Call(scheduler, tasks.ExecuteCustomTool, new RdCustomToolCommand(new List<int> { fileId }));
    var code = File.ReadAllText(designer);
    Assert.Contains("internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase", code);
    Assert.Contains("public string Greeting", code);
    var config = System.Xml.Linq.XDocument.Load(appConfig).Root;
    Assert.Equal("Hello", config.Element("userSettings").Element("App.Properties.Settings").Element("setting").Element("value").Value);
    Assert.NotNull(config.Element("configSections").Element("sectionGroup").Element("section"));
  }

  // Custom tools: the resources' generator, asked by the IDE for a .resx file whose item names it,
  // writes the designer class of its strings (a property a string, read through the class's
  // resource manager) in the namespace of the file's folder.
  [Fact]
  public void GeneratesTheClassOfAResourceFile()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    WriteSolution(folder, "<Project ToolsVersion=\"15.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><PropertyGroup><RootNamespace>App</RootNamespace></PropertyGroup><ItemGroup>" +
      "<EmbeddedResource Include=\"Resources\\Texts.resx\"><Generator>ResXFileCodeGenerator</Generator></EmbeddedResource>" +
      "<Compile Include=\"Resources\\Texts.Designer.cs\" /></ItemGroup></Project>");
    var resx = Path.Combine(folder, "App", "Resources", "Texts.resx");
    Directory.CreateDirectory(Path.GetDirectoryName(resx));
    File.WriteAllText(resx, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root><data name=\"Greeting\" xml:space=\"preserve\"><value>Hello</value></data>" +
      "<data name=\"Not a name\"><value>x</value></data></root>");
    var designer = Path.Combine(folder, "App", "Resources", "Texts.Designer.cs");
    File.WriteAllText(designer, "");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = OpenWithIde(definition.Lifetime, folder);
    var file = solution.GetAllProjects().Single().FindProjectItemsByLocation(JetBrains.Util.VirtualFileSystemPath.Parse(resx, JetBrains.Util.InteractionContext.Local)).Single();
    var fileId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(file);
    var tasks = ideSolution.GetProjectModelTasks();

    Assert.Single(ProjectTemplatesTests.Call(scheduler, tasks.GetCustomTools, new RdCustomToolCommand(new List<int> { fileId })).Tools);
    ProjectTemplatesTests.Call(scheduler, tasks.ExecuteCustomTool, new RdCustomToolCommand(new List<int> { fileId }));
    var code = File.ReadAllText(designer);
    Assert.Contains("namespace App.Resources", code);
    Assert.Contains("new System.Resources.ResourceManager(\"App.Texts\", typeof(Texts).Assembly)", code);
    Assert.Contains("internal static string Greeting", code);
    Assert.Contains("ResourceManager.GetString(\"Greeting\", resourceCulture)", code);
    Assert.DoesNotContain("Not a name", code);
  }

  // The editor of a project's web path mappings: a mapped web path is a row that substitutes its
  // real path; saved, the rows are the mapping: a row switched to ignore leaves the path unmapped,
  // and a row with no web path is dropped.
  [Fact]
  public void ThePathMappingEditorSavesItsRowsAsTheProjectsMapping()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Web.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk.Web\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = solution.GetAllProjects().Single();
    var mapping = solution.GetComponent<JetBrains.Rider.Backend.Features.Paths.RiderPathMappingManager>().GetPathMapping(project);
    var web = JetBrains.Util.VirtualFileSystemPath.Parse("scripts", JetBrains.Util.InteractionContext.SolutionContext);
    mapping.SetPathMapping(web, project.Location.Combine("wwwroot"));
    var controller = solution.GetComponent<JetBrains.Rider.Backend.Features.Paths.RiderPathMappingController>();
    var rows = controller.GetPathModels(mapping, definition.Lifetime, project);
    var row = Assert.Single(rows);
    Assert.Equal((JetBrains.Rider.Backend.Features.Paths.PathStateAction.Substitute, "scripts", "wwwroot"), (row.State.Value, row.WebPath.Value, row.RealPath.Value));
    row.State.Value = JetBrains.Rider.Backend.Features.Paths.PathStateAction.Ignore;
    rows.Add(new JetBrains.Rider.Backend.Features.Paths.PathModelElement(JetBrains.Rider.Backend.Features.Paths.PathStateAction.Substitute, "", "wwwroot"));
    controller.SavePathModelChanges(mapping, rows);
    Assert.Equal(web, Assert.Single(mapping.GetAllRelativePaths()));
    Assert.Equal(JetBrains.MelbeTra.Psi.Paths.PathState.None, mapping.GetPathState(web));
    Assert.Empty(mapping.GetRealPaths(web));
  }
}
