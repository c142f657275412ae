using System;
using System.IO;
using System.Linq;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;
using Xunit;

public class PublishingTests
{
  // A web project of the opened folder is publishable: the IDE's model lists it with its output, its
  // publish target and the profiles of Properties/PublishProfiles as their elements give them; an
  // edit of a profile's document gives the project's model anew, and a profile that is no XML is
  // listed as invalid.
  [Fact]
  public void ListsAPublishableProjectWithItsProfiles()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var profiles = Directory.CreateDirectory(Path.Combine(folder, "Web", "Properties", "PublishProfiles")).FullName;
    File.WriteAllText(Path.Combine(folder, "Web", "Web.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk.Web\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><None Include=\"Properties/PublishProfiles/Folder.pubxml\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(profiles, "Folder.pubxml"),
      "<Project><PropertyGroup><WebPublishMethod>FileSystem</WebPublishMethod><LastUsedBuildConfiguration>Release</LastUsedBuildConfiguration>" +
      "<SelfContained>true</SelfContained></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var publishable = JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetPublishableProjectsModel().PublishableProjects;
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => publishable.Count == 0, TimeSpan.FromSeconds(60));

    var web = Assert.Single(publishable.Values);
    Assert.Equal("Web", web.Name);
    Assert.True(web.IsDotNetCore && web.IsWeb && web.HasPublishTarget);
    Assert.Equal("net10.0", Assert.Single(web.ProjectOutputs).Moniker);
    var profile = Assert.IsType<PublishXmlModel>(Assert.Single(web.PublishProfiles));
    Assert.Equal(("Folder.pubxml", "FileSystem", "Release", true, false), (profile.FileName, profile.PublishMethod, profile.LastUsedBuildConfiguration, profile.IsSelfContained, profile.IsUnsupported));

    var file = solution.GetAllProjects().Single().GetAllProjectFiles().Single(projectFile => projectFile.Name == "Folder.pubxml");
    ((RiderDocument)solution.GetComponent<DocumentManager>().GetOrCreateDocument(file)).SetText("<Project");
    Assert.IsType<PublishXmlInvalidModel>(Assert.Single(publishable.Values.Single().PublishProfiles));
  }
}
