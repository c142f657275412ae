/*
 * Starts the older SQL-project worker through a WorkerIde and checks its start, its problem
 * reports, its comparison of two projects and its update of the target. The tools come from a
 * folder named by the test assembly's "SqlToolsFolder" metadata; the SQL projects are written into
 * a fresh temporary folder for each test instance, and Dispose deletes that folder. Write puts a
 * script under that folder, and WriteProject writes a .sqlproj that lists the scripts and returns
 * the project folder that LoadProject takes. Started returns a worker whose start has already
 * succeeded.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Rider.SqlProj.Worker.Models;
using JetBrains.Rider.Model;
using Xunit;

// Each test starts the older SQL-project worker as the IDE does (through the example that plays
// the IDE) and runs one of its jobs on small SQL projects written here.
public sealed class WorkerTests : IDisposable
{
  /// <summary>
  /// Single throws unless the test assembly carries exactly one "SqlToolsFolder" entry, so a
  /// missing or doubled entry fails type initialization for every test.
  /// </summary>
  private static readonly string ourToolsFolder = typeof(WorkerTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
    .Single(x => x.Key == "SqlToolsFolder").Value;

  /// <summary>
  /// The worker is located as the assembly that holds its RdSqlProject model type.
  /// </summary>
  private static readonly string ourWorkerDll = typeof(Rider.SqlProj.Worker.Models.RdSqlProject).Assembly.Location;

  /// <summary>
  /// xUnit creates a new instance for each test, so each test writes into its own folder.
  /// </summary>
  private readonly string myFolder = Directory.CreateTempSubdirectory("sqlproj-worker-").FullName;

  public void Dispose() => Directory.Delete(myFolder, true);

  [Fact]
  public void LoadsTheToolsAndReportsTheirVersion()
  {
    using var ide = new WorkerIde(ourWorkerDll, ourToolsFolder);
    var status = Assert.IsType<RdSqlProjWorkerStartStatusSuccess>(ide.Start());
    Assert.Equal("170.0.0.0", status.Tools.ToolsVersion);
    Assert.Contains("Microsoft.Data.Tools.Schema.Sql.Sql160DatabaseSchemaProvider", status.Tools.SupportedVersions);
    Assert.True(ide.IsReady);
  }

  [Fact]
  public void ReportsAFailureWhenTheFolderHoldsNoTools()
  {
    // The fresh folder holds no tools, so the start reports the loading-failure reason and the
    // worker stays not ready.
    using var ide = new WorkerIde(ourWorkerDll, myFolder);
    var status = Assert.IsType<RdSqlProjWorkerStartStatusFailure>(ide.Start());
    Assert.Equal("SqlProj_SsdtLoadingFailed", status.Reason);
    Assert.False(ide.IsReady);
  }

  [Fact]
  public void ReportsTheErrorsOfALoadedProjectAsItsScriptsChange()
  {
    var broken = Write("Db/dbo/Views/Broken.sql", "CREATE VIEW [dbo].[Broken] AS SELEC 1");
    WriteProject("Db", @"dbo\Views\Broken.sql");
    using var ide = Started();
    var project = ide.LoadProject(Path.Combine(myFolder, "Db"));

    var problem = Assert.IsType<RdSqlProjDocumentProblem>(Assert.Single(ide.WaitForProblems(project)));
    Assert.Equal((broken, 46010, 1), (problem.Document, problem.ErrorCode, problem.Line));

    // Once the text is replaced inside OnScheduler with a valid view, the next problem report must
    // be empty.
    ide.OnScheduler(() => project.Files[broken].Text.Value = "CREATE VIEW [dbo].[Broken] AS SELECT 1 AS [One]");
    Assert.Empty(ide.WaitForProblems(project));
  }

  [Fact]
  public void ComparesTwoProjectsIntoATreeOfDifferences()
  {
    using var ide = Started();
    var comparison = ide.Compare(ide.LoadProject(SourceProject()), ide.LoadProject(TargetProject()));

    Assert.Equal(new RdComparisonSuccess(true), comparison.Result);
    // Each element is printed as source name, target name and update kind, with "-" for a side
    // that lacks the element, then sorted so the order of the worker's nodes does not matter.
    var elements = comparison.Nodes.Values.Select(x => x.Node).OfType<RdSchemaCompareElement>()
      .Select(x => $"{x.Names.Source ?? "-"} {x.Names.Target ?? "-"} {x.UpdateType}").OrderBy(x => x).ToList();
    // The expected elements follow from the two projects: Customer differs, its Name column exists
    // only in the source, CustomerNames exists only in the source and Orphans only in the target.
    Assert.Equal(new[] { "- dbo.Orphans Delete", "dbo.Customer dbo.Customer Change", "dbo.Customer.Name - Add", "dbo.CustomerNames - Add" }, elements);
  }

  [Fact]
  public void UpdatesTheTargetProjectFromAComparison()
  {
    using var ide = Started();
    var comparison = ide.Compare(ide.LoadProject(SourceProject()), ide.LoadProject(TargetProject()));
    var update = ide.UpdateTarget(comparison);

    Assert.Equal(RdSchemaCompareOperationStatus.Success, update.Result.Status);
    // The update writes the source's column and view into the target's scripts, deletes
    // Orphans.sql and edits the target's Build items to match.
    Assert.Contains("[Name] NVARCHAR (100) NOT NULL", File.ReadAllText(Path.Combine(myFolder, "Target/dbo/Tables/Customer.sql")));
    Assert.Contains("CREATE VIEW [dbo].[CustomerNames]", File.ReadAllText(Path.Combine(myFolder, "Target/dbo/Views/CustomerNames.sql")));
    Assert.False(File.Exists(Path.Combine(myFolder, "Target/dbo/Views/Orphans.sql")));
    var projectFile = File.ReadAllText(Path.Combine(myFolder, "Target/Target.sqlproj"));
    Assert.Contains(@"<Build Include=""dbo\Views\CustomerNames.sql"" />", projectFile);
    Assert.DoesNotContain("Orphans", projectFile);
  }

  [Fact]
  public void UpdatesAFileTableWhosePrimaryKeyIsRenamedInPlace()
  {
    // {0} takes the key constraint's name, so the two file tables differ only in that name, and
    // the update must keep AS FILETABLE while renaming the key.
    const string fileTable = "CREATE TABLE [dbo].[Docs] AS FILETABLE WITH (FILETABLE_DIRECTORY = N'Docs', FILETABLE_PRIMARY_KEY_CONSTRAINT_NAME = [{0}]);";
    Write("Source/dbo/Docs.sql", string.Format(fileTable, "PK_New"));
    Write("Target/dbo/Docs.sql", string.Format(fileTable, "PK_Old"));
    using var ide = Started();
    var comparison = ide.Compare(ide.LoadProject(WriteProject("Source", @"dbo\Docs.sql")), ide.LoadProject(WriteProject("Target", @"dbo\Docs.sql")));
    var update = ide.UpdateTarget(comparison);

    Assert.Equal(RdSchemaCompareOperationStatus.Success, update.Result.Status);
    var script = File.ReadAllText(Path.Combine(myFolder, "Target/dbo/Docs.sql"));
    Assert.Contains("AS FILETABLE", script);
    Assert.Contains("FILETABLE_PRIMARY_KEY_CONSTRAINT_NAME = [PK_New]", script);
  }

  private WorkerIde Started()
  {
    var ide = new WorkerIde(ourWorkerDll, ourToolsFolder);
    Assert.IsType<RdSqlProjWorkerStartStatusSuccess>(ide.Start());
    return ide;
  }

  private string SourceProject()
  {
    Write("Source/dbo/Tables/Customer.sql", "CREATE TABLE [dbo].[Customer] ([Id] INT NOT NULL PRIMARY KEY, [Name] NVARCHAR(100) NOT NULL)");
    Write("Source/dbo/Views/CustomerNames.sql", "CREATE VIEW [dbo].[CustomerNames] AS SELECT [Name] FROM [dbo].[Customer]");
    return WriteProject("Source", @"dbo\Tables\Customer.sql", @"dbo\Views\CustomerNames.sql");
  }

  private string TargetProject()
  {
    Write("Target/dbo/Tables/Customer.sql", "CREATE TABLE [dbo].[Customer] ([Id] INT NOT NULL PRIMARY KEY)");
    Write("Target/dbo/Views/Orphans.sql", "CREATE VIEW [dbo].[Orphans] AS SELECT [Id] FROM [dbo].[Customer]");
    return WriteProject("Target", @"dbo\Tables\Customer.sql", @"dbo\Views\Orphans.sql");
  }

  private string WriteProject(string name, params string[] scripts)
  {
    // Each script becomes one Build line relative to the project folder, under the Sql160 schema
    // provider.
    Write($"{name}/{name}.sqlproj", $@"<Project xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <PropertyGroup>
    <Name>{name}</Name>
    <DSP>Microsoft.Data.Tools.Schema.Sql.Sql160DatabaseSchemaProvider</DSP>
  </PropertyGroup>
  <ItemGroup>
{string.Concat(scripts.Select(x => $"    <Build Include=\"{x}\" />\n"))}  </ItemGroup>
</Project>");
    return Path.Combine(myFolder, name);
  }

  private string Write(string relativePath, string text)
  {
    var path = Path.Combine(myFolder, relativePath);
    // Missing parent folders are created first, so nested paths such as Db/dbo/Views work.
    Directory.CreateDirectory(Path.GetDirectoryName(path)!);
    File.WriteAllText(path, text);
    // The full path is returned because the problem test compares it with the document that the
    // worker reports.
    return path;
  }
}
