using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Threading;
using Xunit;

public class SqlProjectsPluginTests
{
  // The database projects' plug-in, as the backend's host starts: its default file templates and
  // the quick list of the "new file" menu are read into the default settings, and its options pages
  // show them.
  [Fact]
  public void ShowsTheFileTemplatesOfDatabaseProjects()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var (container, _) = BackendPluginsTests.ComposeShell(lifetime, wire.Port);
    var pages = container.GetComponent<OptionsPagesHost>();

    var page = Assert.IsAssignableFrom<RiderFileTemplatesOptionPageBase>(pages.CreatePage(lifetime, "RiderDatabaseProjectsFileTemplatesSettings"));
    Assert.Equal(new[] { "Table", "View", "StoredProcedure", "Pre-Deployment Script", "Post-Deployment Script", "Script", "Publish Profile" },
      page.QuickList.Items.Cast<BeLabel>().Select(label => label.Text));
    Assert.Equal(7, page.Templates.Items.Count);
    Assert.Contains(page.Templates.Items.Cast<BeLabel>(), label => label.Text == "Table — A table of the database");

    Assert.Single(Assert.IsAssignableFrom<BeSimpleOptionsPage>(pages.CreatePage(lifetime, "RiderSqlProjOptionsPage")).Content.Items.OfType<BeCheckbox>());
  }

  // File templates: in a SQL project (of C# code), the IDE's "new file" asks which templates the
  // project's node offers (the database projects' ones, not those of other projects) and makes a
  // file of the table's template, which joins the project with the template's text.
  [Fact]
  public void MakesAFileOfATemplateInADatabaseProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Db.sqlproj"), "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
      "<PropertyGroup><Name>Db</Name><TargetLanguage>CS</TargetLanguage><DSP>Microsoft.Data.Tools.Schema.Sql.Sql160DatabaseSchemaProvider</DSP></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    FileTemplateModel model = null;
    // The shell's model registers the kinds of icons that the templates are sent with.
    scheduler.Queue(() => new RdShellModel(lifetime, protocol));
    scheduler.Queue(() => new SolutionModel(lifetime, protocol).Solutions.View(lifetime, (_, _, ide) => model = ide.GetFileTemplateModel()));
    var (container, _) = BackendPluginsTests.ComposeShell(lifetime, wire.Port);
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(JetBrains.Util.VirtualFileSystemPath.Parse(folder, JetBrains.Util.InteractionContext.Local));
    var projectId = solution.GetComponent<ProjectModelViewHost>().GetIdByItem(solution.GetAllProjects().Single());
    JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => model == null || model.ItemTemplates.Count < 7), TimeSpan.FromSeconds(60));
    TRes Call<TReq, TRes>(JetBrains.Rd.Tasks.IRdCall<TReq, TRes> call, TReq request)
    {
      JetBrains.Rd.Tasks.IRdTask<TRes> task = null;
      scheduler.Queue(() => task = call.Start(request));
      JetDispatcher.RunOrSleep(() => task == null || !task.Result.HasValue, TimeSpan.FromSeconds(60));
      return task.Result.Value.Result;
    }

    var offered = Call(model.GetTemplates, new RdGetTemplatesCommand(new RdTemplateNodeLocation(projectId))).TemplateIds;
    Assert.Equal(7, offered.Count);
    Assert.Empty(Call(model.GetTemplates, new RdGetTemplatesCommand(new RdTemplatePathLocation(folder))).TemplateIds);
    var table = scheduler.OnIde(() => model.ItemTemplates.Values.ToList()).Single(template => template.Name == "A table of the database");
    Assert.Contains(table.Id, offered);
    Call(model.CreateFromTemplate, new RdCreateFromTemplateCommand(new RdTemplateNodeLocation(projectId), "Tables/Orders", table, null, null));

    var created = Path.Combine(folder, "Tables", "Orders.sql");
    Assert.StartsWith("CREATE TABLE [dbo].", File.ReadAllText(created));
    Assert.Single(solution.GetAllProjects().Single().FindProjectItemsByLocation(JetBrains.Util.VirtualFileSystemPath.Parse(created, JetBrains.Util.InteractionContext.Local)));
  }
}
