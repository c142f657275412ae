/*
 * Opens a solution with a neutral resource file and its de culture file in an IDE-connected
 * backend, then asks the backend to open its resx editor. It checks the control tree the backend
 * sends back: a grid holding one splitter. The splitter's first side names the neutral file, and
 * its second side is a toolbar over the rows.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.ResxEditor;
using JetBrains.Rider.Model.UIAutomation;
using Xunit;

// The resx editor of a solution, as the IDE opens it.
public class ResxEditorTests
{
  // The IDE opens the editor: its content shows the entries of the project's resource file, its
  // neutral values and those of its culture's file beside it, under the editor's toolbar.
  [Fact]
  public void TheIdeOpensTheEditorOfTheSolutionsResourceFiles()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project ToolsVersion=\"15.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
      "<ItemGroup><EmbeddedResource Include=\"Texts.resx\" /><EmbeddedResource Include=\"Texts.de.resx\" /></ItemGroup></Project>");
    // The {0} placeholder takes each file's value, Hello for the neutral file and Hallo for the de
    // one; the single entry is named Greeting.
    const string resx = "<?xml version=\"1.0\" encoding=\"utf-8\"?><root><data name=\"Greeting\" xml:space=\"preserve\"><value>{0}</value></data></root>";
    File.WriteAllText(Path.Combine(folder, "Texts.resx"), string.Format(resx, "Hello"));
    File.WriteAllText(Path.Combine(folder, "Texts.de.resx"), string.Format(resx, "Hallo"));
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, _) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);

    BeControl content = null;
    scheduler.Queue(() =>
    {
      var editor = ideSolution.GetResxEditorHost();
      // Content is advised on the IDE thread before the open is fired, so the tree the backend
      // sets in answer is recorded.
      editor.Content.Advise(definition.Lifetime, value => content = value);
      editor.OpenEditorFromFrontend.Fire(Unit.Instance);
    });
    // Waits until the tree's text shows the de file's value, which needs both resource files read.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => content?.ToString().Contains("de: Hallo") == true), TimeSpan.FromSeconds(30));

    var grid = Assert.IsType<BeGrid>(content);
    // Every read of the control tree goes through OnIde, on the thread that owns the models.
    var splitter = Assert.IsType<BeSplitter>(Assert.Single(scheduler.OnIde(() => grid.Items.ToList())));
    Assert.Contains("Texts.resx", scheduler.OnIde(() => splitter.First.Value.ToString()));
    var items = Assert.IsType<BeToolbar>(scheduler.OnIde(() => splitter.Second.Value));
    Assert.Contains("ResxEditor.AddNewResourceElementAction", scheduler.OnIde(() => items.ToString()));
    var rows = scheduler.OnIde(() => items.Content.Value.ToString());
    Assert.Contains("Greeting", rows);
    Assert.Contains("Hello", rows);
    Assert.Contains("de: Hallo", rows);
  }
}
