/*
 * Opens a folder with one web project in-process and builds the code generator's command line for
 * a controller with Entity Framework views, comparing its arguments in order. It then runs the
 * generator tool, which is found not installed and fails.
 */
using System.IO;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller;
using Xunit;

public class ScaffoldingTests
{
  // The command line of an Entity Framework controller for the opened folder's web project, as the
  // code generator takes it; the generator, not installed here, fails to run it.
  [Fact]
  public void BuildsAndRunsTheCodeGeneratorsCommandLine()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Shop.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk.Web\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = solution.GetAllProjects().Single();
    // The strings become the controller name, model and data context arguments, and 5 becomes the
    // --bootstrapVersion value; the controller namespace Shop is expected from the project.
    var command = new AddMvcControllerEntityFramework(project, "ProductsController", project, "Shop.Product", "Shop.Data.ShopContext", true, true, false, null, 5);
    Assert.Equal(new[]
    {
      "--project", Path.Combine(folder, "Shop.csproj"), "--target-framework", "net10.0", "--configuration", "\"Debug\"", "--no-build", "controller",
      "--controllerName", "ProductsController", "--relativeFolderPath", $"\"{folder}\"", "--model", "Shop.Product", "--dataContext", "Shop.Data.ShopContext",
      "--referenceScriptLibraries", "--useDefaultLayout", "--controllerNamespace", "Shop", "--useSqlite", "--bootstrapVersion", "5"
    }, command.Arguments);
    var tool = new AspNetCodeGeneratorTool(project);
    // .Result blocks until the check completes.
    Assert.False(tool.IsInstalledAsync(definition.Lifetime).Result);
    var result = tool.GenerateItem(command);
    Assert.False(result.IsSuccess);
    // The tool's name may be in either stream, so both are searched together.
    Assert.Contains("aspnet-codegenerator", result.Output + result.Error);
  }
}
