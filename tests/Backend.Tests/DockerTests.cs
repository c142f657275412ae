/*
 * Checks the backend's Docker support in three tests. The first runs the enable-Docker action on a
 * console project while a socket-connected IDE model answers the backend's make-writable requests,
 * then reads the files the action wrote. The second reads the project view's user data for a
 * project that already has a Dockerfile. The third reads the runnable projects model for a project
 * with a Docker launch profile. Each test writes its projects into a fresh temporary folder and
 * opens that folder in process before looking.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Backend.Features.Docker.Generation.ProjectView;
using JetBrains.Rider.Model;
using Xunit;

public class DockerTests
{
  // The IDE's action enables Docker support on a console project of the opened folder: once the IDE
  // made its files writable, the backend writes the project's Dockerfile and the solution's
  // .dockerignore, links the latter to the project and saves the target OS into the project file;
  // after that the action is no longer offered for the project.
  [Fact]
  public void EnablesDockerSupportOnAConsoleProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "App"));
    var projectFile = Path.Combine(folder, "App", "App.csproj");
    File.WriteAllText(projectFile,
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var madeWritable = new List<string>();
    // The IDE side of the make-writable call records every file the backend names and always
    // answers success, so the action's writes go ahead. The lock, together with reading the list
    // through OnIde, keeps the list consistent between the protocol's thread and the test's
    // thread.
    var ensureWritable = new RdEnsureWritableHandlerModel(lifetime, protocol);
    ((JetBrains.Rd.Tasks.RdCall<MakeWritableRequest, MakeWritableResponse>)ensureWritable.MakeWritable).SetSync(request =>
    {
      lock (madeWritable) madeWritable.AddRange(request.Files);
      return new MakeWritableResponse(null, RdMakeWritableResultKind.SUCCESS);
    });
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    var app = solution.GetAllProjects().Single();
    // The data context holds only the project, under the PROJECT constant. That is how the action
    // gets the project to work on.
    var context = DataContexts.Instance.CreateWithDataRules(lifetime, new Dictionary<string, object> { [ProjectModelDataConstants.PROJECT.Name] = app });
    var action = new EnableDockerSupportAction();

    var presentation = new ActionPresentation();
    // Update is given a continuation that always answers true, and it fills the presentation. The
    // action has to be visible before Execute is called.
    action.Update(context, presentation, () => true);
    Assert.True(presentation.Visible);
    action.Execute(context, () => { });

    // The Dockerfile is written beside the project file. Its base image uses the runtime of the
    // project's framework version: 10.0 for net10.0.
    Assert.Contains("FROM mcr.microsoft.com/dotnet/runtime:10.0 AS base", File.ReadAllText(Path.Combine(folder, "App", "Dockerfile")));
    Assert.Contains("**/bin", File.ReadAllText(Path.Combine(folder, ".dockerignore")));
    var project = File.ReadAllText(projectFile);
    Assert.Contains("<DockerDefaultTargetOS>Linux</DockerDefaultTargetOS>", project);
    // The link path is relative to the project's folder, which is one level below the solution
    // folder where .dockerignore is written.
    Assert.Contains("<None Include=\"..\\.dockerignore\" />", project);
    Assert.Contains(projectFile, scheduler.OnIde(() => madeWritable.ToList()));
    action.Update(context, presentation, () => true);
    Assert.False(presentation.Visible);
  }

  // The project view marks a console project as one that Docker and Docker Compose support can be
  // enabled for, even when it has a Dockerfile already.
  [Fact]
  public void MarksAConsoleProjectOfTheProjectViewForDocker()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "App"));
    File.WriteAllText(Path.Combine(folder, "App", "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "App", "Dockerfile"), "FROM mcr.microsoft.com/dotnet/runtime:10.0");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var view = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>();

    // The project's item in the IDE's project view is found by the id that the view host assigns
    // to the project. Its user data is then searched for both availability flags.
    var item = JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetProjectModelView().Items[view.GetIdByItem(solution.GetAllProjects().Single())];
    Assert.Contains(new RdProjectUserData("DockerIntegrationAvailable", "True"), item.UserData);
    Assert.Contains(new RdProjectUserData("DockerComposeIntegrationAvailable", "True"), item.UserData);
  }
}

public class DockerRunnableProjectTests
{
  // A project with a Dockerfile and a Docker launch profile is a runnable Docker project: the IDE's
  // model lists it with its Dockerfile, container name and the ports of its profile.
  [Fact]
  public void ListsAProjectOfADockerLaunchProfileAsRunnable()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "App", "Properties"));
    File.WriteAllText(Path.Combine(folder, "App", "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "App", "Dockerfile"), "FROM mcr.microsoft.com/dotnet/runtime:10.0");
    File.WriteAllText(Path.Combine(folder, "App", "Properties", "launchSettings.json"),
      "{ \"profiles\": { \"Container\": { \"commandName\": \"Docker\", \"httpPort\": 8080, \"publishAllPorts\": true } } }");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var runnable = JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetRunnableProjectsModel().Projects;
    // The runnable projects property starts without a value. The loop waits up to 30 seconds for
    // the backend to fill it.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !runnable.HasValue || runnable.Value == null, System.TimeSpan.FromSeconds(30));

    var docker = Assert.Single(runnable.Value, project => project.Kind == JetBrains.MelbeTra.Features.Running.CommonRunnableProjectKinds.Docker);
    var attributes = docker.CustomAttributes.ToDictionary(attribute => attribute.Key, attribute => attribute.Value);
    Assert.Equal(Path.Combine(folder, "App", "Dockerfile"), attributes[Key.DockerfilePath]);
    // The Dockerfile context is the solution folder, not the App folder that holds the Dockerfile.
    Assert.Equal(folder, attributes[Key.DockerfileContext]);
    Assert.Equal("8080", attributes[Key.DockerHttpPort]);
    Assert.Equal("true", attributes[Key.DockerPublishAllPorts]);
    Assert.Equal("true", attributes[Key.DockerNet8OrHigher]);
  }
}
