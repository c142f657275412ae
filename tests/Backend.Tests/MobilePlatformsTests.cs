using System.IO;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Model;
using Xunit;

public class MobilePlatformsTests
{
  // An Android project of the opened folder is detected as a mobile project: the shell's technology
  // provider names it Xamarin.Android. Its deployment, which no provider of this backend takes,
  // ends failed with the reason, answered on the IDE's deployment session.
  [Fact]
  public void DetectsAnAndroidProjectAndAnswersItsDeployment()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Phone"));
    var projectFile = Path.Combine(folder, "Phone", "Phone.csproj");
    File.WriteAllText(projectFile,
      "<Project><PropertyGroup><TargetFrameworkIdentifier>MonoAndroid</TargetFrameworkIdentifier><TargetFrameworkVersion>v13.0</TargetFrameworkVersion></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = solution.GetAllProjects().Single(p => p.Name == "Phone");

    Assert.True(project.IsXamarinAndroid());
    Assert.False(project.IsXamarinMacios());
    Assert.Equal(new[] { "Xamarin", "Xamarin.Android" }, container.GetComponent<XamarinProjectTechnologyProvider>().GetProjectTechnology(project).ToArray());

    var deploymentHost = JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetDeploymentHost();
    var session = new DeploymentSession(new XamarinAndroidDeploymentArgs("emulator-5554", projectFile, new RunnableProjectKind("XamarinAndroid")));
    deploymentHost.NextDeployRequestWithProgress.Value = session;
    var result = Assert.IsType<FailedDeploymentResult>(session.Result.Value);
    Assert.Equal(DeploymentResultStatus.Failed, result.Status);
    Assert.Contains("No applicable deployment provider", result.Message);
  }
}
