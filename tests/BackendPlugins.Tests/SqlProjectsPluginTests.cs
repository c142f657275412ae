using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.Rd.Impl;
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
}
