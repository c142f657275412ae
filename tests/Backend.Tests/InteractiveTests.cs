/*
 * Tests two C# interactive features: the assembly paths that the backend gives for a project view
 * node, and the options page whose file chooser sets the interactive tool's path. The first test
 * runs inside a helper that opens the folder with an IDE connection and passes it the protocol
 * solution and the scheduler. The second test builds the IDE side itself, hands the backend an
 * options dialog with a loaded page, and waits for the page's body and then its controls before it
 * sets the chooser's path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class InteractiveTests
{
  // The IDE's C# interactive window references the assemblies of an item of the project view: a
  // project's output for its target framework, or those of all projects for the solution.
  [Fact]
  public void GivesTheAssembliesThatAProjectViewItemReferences()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Lib"));
    File.WriteAllText(Path.Combine(folder, "Lib", "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var (project, solution) = BackendTests.WithOpenSolution(folder, (protocolSolution, scheduler) =>
    {
      var view = protocolSolution.GetProjectModelView().Items;
      // Two items are expected in the view: the solution node and the Lib project. Both ids must
      // exist before the calls below.
      SpinWait.SpinUntil(() => scheduler.OnIde(() => view.Count) == 2, TimeSpan.FromSeconds(30));
      var paths = (IRdCall<int, List<string>>)protocolSolution.GetRdCSharpInteractiveHost().RequestNodeAssemblyPaths;
      // The solution node is the item whose ParentId is 0. Both ids are read on the IDE's thread,
      // and then the call is made synchronously for each.
      return (paths.Sync(scheduler.OnIde(() => view.Single(item => item.Value.Name == "Lib").Key)), paths.Sync(scheduler.OnIde(() => view.Single(item => item.Value.ParentId == 0).Key)));
    });
    // Both answers hold the single path of Lib's Debug output for net10.0. The solution has only
    // that one project to contribute.
    var output = Path.Combine(folder, "Lib", "bin", "Debug", "net10.0", "Lib.dll");
    Assert.Equal(new[] { output }, project);
    Assert.Equal(new[] { output }, solution);
  }
  // The IDE's options dialog opens the C# interactive page: the path that the IDE chooses for the
  // interactive tool in the page's file chooser is the tool's setting.
  [Fact]
  public void TheInteractivePageSetsTheToolThatTheIdeChooses()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    SettingsViewModel model = null;
    // The settings model is created on the protocol's scheduler thread and is queued before the
    // backend is opened on the wire's port.
    scheduler.Queue(() => model = new SettingsViewModel(lifetime, protocol));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    var settings = container.GetComponent<JetBrains.Application.Settings.ISettingsStore>().BindToContextTransient(JetBrains.Application.Settings.ContextRange.ApplicationWide);
    System.Linq.Expressions.Expression<Func<JetBrains.Rider.Backend.Features.Interactive.Csi.Options.CSharpInteractiveOptions, string>> toolPath = s => s.ToolPath;
    // The earlier tool path is kept so that the finally block can put the application-wide setting
    // back, since that setting outlives this test.
    var before = settings.GetValue(toolPath);
    var tool = Path.Combine(Directory.CreateTempSubdirectory("csi").FullName, "csi.dll");
    // An empty file is written so that the chosen path exists on disk.
    File.WriteAllText(tool, "");
    try
    {
      OptionsPageInfo body = null;
      scheduler.Queue(() =>
      {
        var dialog = new OptionsDialog(null);
        model.OptionsDialog.Value = dialog;
        var page = new LoadedOptionsPage();
        page.Body.Advise(lifetime, value => body = value);
        // Adding a loaded page under the page's id requests that page's content. The body then
        // arrives through the property advised above.
        dialog.LoadedPages[new PageId("CSharpInteractiveOptionsPage")] = page;
      });
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => body == null, TimeSpan.FromSeconds(30));
      var grid = (JetBrains.Rider.Model.UIAutomation.BeVerticalGrid)Assert.IsType<BeSimpleOptionsPageContent>(body.Content).Content;
      // The grid's controls reach the IDE one by one after the page's body, on the IDE's thread.
      JetBrains.Rider.Model.UIAutomation.BeFileChooser chooser = null;
      JetBrains.Threading.JetDispatcher.RunOrSleep(() =>
      {
        scheduler.Queue(() => chooser ??= grid.Items.OfType<JetBrains.Rider.Model.UIAutomation.BeFileChooser>().SingleOrDefault());
        return chooser == null;
      }, TimeSpan.FromSeconds(30));
      scheduler.Queue(() => chooser.Path.Value = tool);
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => settings.GetValue(toolPath) != tool, TimeSpan.FromSeconds(30));
      Assert.Equal(tool, settings.GetValue(toolPath));
    }
    finally
    {
      settings.SetValue(toolPath, before);
    }
  }
}
