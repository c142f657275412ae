using System;
using System.IO;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.RiderFlow.BackendHost;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Threading;
using JetBrains.Util;
using Xunit;

// The game-engine plug-in's backend, started as its own product: it finds the game editor of the
// solution, connects to it, opens the editor's documents (with the text the editor has) and sends
// the highlighters of a document's markup to the editor.
[Collection("Another product")]
public class GameEnginePluginTests
{
  [Fact]
  public void SendsTheMarkupOfTheEditorsDocumentToTheEditor()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var project = Directory.CreateTempSubdirectory("game").FullName;
    File.WriteAllText(Path.Combine(project, "Game.sln"), "Microsoft Visual Studio Solution File, Format Version 12.00\n");
    var script = Path.Combine(project, "Assets", "Player.cs");
    Directory.CreateDirectory(Path.GetDirectoryName(script)!);
    File.WriteAllText(script, "class Player { }");
    var plugin = Directory.CreateTempSubdirectory("plugin").FullName;
    File.WriteAllText(Path.Combine(plugin, "build.txt"), "2026.1");
    Environment.SetEnvironmentVariable("RIDERFLOW_PATH", plugin);
    Environment.SetEnvironmentVariable("RIDERFLOW_VERSION", "2026.1");
    Environment.SetEnvironmentVariable("FRONTEND_LOG_FILE", Path.Combine(plugin, "frontend.log"));

    var frontendScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test frontend");
    var frontend = new SocketWire.Server(lifetime, frontendScheduler, null, "Test frontend");
    new Protocol("Test frontend", new Serializers(), new Identities(IdKind.Client), frontendScheduler, frontend, lifetime);
    var editor = new RiderFlowEditor(lifetime, project);
    editor.OpenDocument(script, "class Player { int health; }");

    var (container, configurations) = Program.ComposeShell(lifetime, new[] { "/Product=RiderFlow", "/Port=" + frontend.Port, "/SolutionPath=" + Path.Combine(project, "Game.sln") });
    var solution = container.GetComponent<SolutionsManager>().Solution;
    Assert.Equal(project, solution.SolutionDirectory.FullPath);
    var markupHost = solution.GetComponent<UnityMarkupHost>();
    JetDispatcher.RunOrSleep(() => markupHost.MarkupAdapters.Count == 0, TimeSpan.FromSeconds(30));
    Assert.True(solution.GetComponent<UnityProtocolController>().UnityConnectionAlive.Value, "the backend did not connect to the editor");

    var document = solution.GetComponent<IDocumentHost>().TryGetDocument(new RdFileDocumentId(script));
    JetDispatcher.RunOrSleep(() => document.GetText() != "class Player { int health; }", TimeSpan.FromSeconds(30));
    Assert.Equal("class Player { int health; }", document.GetText());
    var highlighter = container.GetComponent<IDocumentMarkupManager>().GetMarkupModel(document).AddHighlighter(new TextRange(6, 12), "ReSharper Dead Code", 0, null);
    JetDispatcher.RunOrSleep(() => editor.Highlighters.IsEmpty, TimeSpan.FromSeconds(30));
    var sent = Assert.IsType<DefaultHighlighterModel>(Assert.Single(editor.Highlighters.Values));
    Assert.Equal((highlighter.Id, 6, 12), (sent.Id, sent.Start, sent.End));
  }
}

// The process's shell (the platform's Shell.Instance) is the last one composed: the test of another
// product runs alone, so that the backend's tests do not ask its shell for their components.
[CollectionDefinition("Another product", DisableParallelization = true)]
public class AnotherProductCollection
{
}
