/*
 * Tests the backend's Azure Functions support in two ways. In the first test, a single-threaded
 * scheduler and a socket server act as the IDE side: the test writes three generated projects,
 * waits for the backend's solution to appear in the model, and asks which worker model each
 * project uses. The second test opens a folder in process and calls the local settings cache
 * directly, rewriting the settings file between reads.
 */
using System;
using System.IO;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class AzureFunctionsTests
{
  // The IDE asks how the functions of the opened folder's projects run: a project of the isolated
  // worker runs them in a worker process, one of the in-process SDK in the host's process, and a
  // project of neither is not known.
  [Fact]
  public void TellsTheWorkerModelOfAFunctionsProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    string Project(string name, string package)
    {
      Directory.CreateDirectory(Path.Combine(folder, name));
      var file = Path.Combine(folder, name, name + ".csproj");
      // Each project is an SDK-style net10.0 project. A non-null package adds one
      // PackageReference, and that reference is the only difference between the three projects.
      File.WriteAllText(file, "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
        (package == null ? "" : $"<ItemGroup><PackageReference Include=\"{package}\" Version=\"1.0.0\" /></ItemGroup>") + "</Project>");
      return file;
    }
    var isolated = Project("Isolated", "Microsoft.Azure.Functions.Worker");
    var inProcess = Project("InProcess", "Microsoft.NET.Sdk.Functions");
    var plain = Project("Plain", null);

    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    // The handler stores the backend's solution once it shows up in the model. The wait below
    // lasts up to 30 seconds for that before any call is made.
    solutionModel.Solutions.View(lifetime, (_, _, solution) => ideSolution = solution);
    BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, TimeSpan.FromSeconds(30));

    AzureFunctionsWorkerRdModel Ask(string project) =>
      ProjectTemplatesTests.Call(scheduler, ideSolution.GetAzureFunctionsModel().GetAzureFunctionWorkerModel, new AzureFunctionsWorkerModelRequest(new RdPath(project)));
    Assert.Equal(AzureFunctionsWorkerRdModel.Isolated, Ask(isolated));
    Assert.Equal(AzureFunctionsWorkerRdModel.Default, Ask(inProcess));
    Assert.Equal(AzureFunctionsWorkerRdModel.Unknown, Ask(plain));
  }

  // The cache of a functions project's local settings: the parsed local.settings.json of the
  // project's folder, read anew once the file changed, and none (no failure) for a file that does not parse.
  [Fact]
  public void TheLocalSettingsCacheFollowsTheProjectsSettingsFile()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Functions.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><None Include=\"local.settings.json\" /></ItemGroup></Project>");
    var settings = Path.Combine(folder, "local.settings.json");
    File.WriteAllText(settings, "{ \"Values\": { \"FUNCTIONS_WORKER_RUNTIME\": \"dotnet\" } }");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    // The cache component is cast to its base class to reach GetData, which takes the project and
    // returns the parsed JObject.
    var cache = (JetBrains.ProjectModel.Caches.ProjectFileDataCacheBase<Newtonsoft.Json.Linq.JObject>)
      solution.GetComponent<JetBrains.Rider.Backend.Features.AzureFunctions.LocalSettings.ILocalSettingsJsonDataCache>();
    var project = System.Linq.Enumerable.Single(solution.GetAllProjects());

    Assert.Equal("dotnet", (string)cache.GetData(project)["Values"]["FUNCTIONS_WORKER_RUNTIME"]);
    File.WriteAllText(settings, "{ \"Values\": { \"FUNCTIONS_WORKER_RUNTIME\": \"dotnet-isolated\" } }");
    // The write time is pushed a minute ahead so that it surely differs from the one seen at the
    // first read, even if the rewrite lands in the same clock tick. The next rewrite goes two
    // minutes ahead so that it stays later than this one.
    File.SetLastWriteTimeUtc(settings, DateTime.UtcNow.AddMinutes(1));
    Assert.Equal("dotnet-isolated", (string)cache.GetData(project)["Values"]["FUNCTIONS_WORKER_RUNTIME"]);
    // The text stops after the Values key, so it cannot parse as JSON.
    File.WriteAllText(settings, "{ \"Values\": ");
    File.SetLastWriteTimeUtc(settings, DateTime.UtcNow.AddMinutes(2));
    Assert.Null(cache.GetData(project));
  }
}
