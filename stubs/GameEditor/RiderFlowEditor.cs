// Stand-in for the game editor's side of the game-engine plug-in (the editor is a host program that
// is not rebuilt). Its plug-in serves its protocol on a loopback port, which it writes into the
// project's Library/RiderFlowProtocolInstance.json for the backend to find; it publishes its model
// and the registry of highlighters it knows (none), opens documents with their markup sessions and
// keeps the highlighters that the backend sends for them.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.RiderFlow.BackendHost;

public sealed class RiderFlowEditor
{
  private readonly Lifetime myLifetime;

  public RiderFlowEditor(Lifetime lifetime, string projectFolder)
  {
    myLifetime = lifetime;
    Scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Game editor");
    var wire = new SocketWire.Server(lifetime, Scheduler, null, "Game editor");
    var protocol = new Protocol("UnityEditorPlugin", new Serializers(), new Identities(IdKind.Server), Scheduler, wire, lifetime);
    Run(() =>
    {
      Model = new UnitySolutionModel(lifetime, protocol);
      Registration = new HighlighterRegistrationHostModel(lifetime, protocol);
      Registration.Registry.Value = new DefaultRegistryModel(new List<string>());
      Api = new RiderFlowApi();
      Model.RiderFlowModel.Value = Api;
    });
    Directory.CreateDirectory(Path.Combine(projectFolder, "Library"));
    File.WriteAllText(Path.Combine(projectFolder, "Library", "RiderFlowProtocolInstance.json"), wire.Port.ToString());
  }

  public IScheduler Scheduler { get; }
  public UnitySolutionModel Model { get; private set; }
  public HighlighterRegistrationHostModel Registration { get; private set; }
  public RiderFlowApi Api { get; private set; }

  /// <summary>The highlighters that the backend sent for each document's markup, by id.</summary>
  public ConcurrentDictionary<long, HighlighterModel> Highlighters { get; } = new ConcurrentDictionary<long, HighlighterModel>();

  /// <summary>Opens the file with its text in an editor, with a markup session.</summary>
  public void OpenDocument(string path, string text) => Run(() =>
  {
    var id = new RdFileDocumentId(path);
    var document = new UnityDocumentModel(new List<DocumentExtension>(), CreationSide.Frontend, false);
    Api.Documents[id] = document;
    document.Text.Reset(text);
    var markup = new UnityMarkupModel();
    // The model's classes are the backend's side of the protocol: what the backend sends, the
    // editor receives through the same signals.
    Signal<HighlighterList>(markup, "_HighlightersAdded").Advise(myLifetime, list =>
    {
      foreach (var element in list.Highlighters) Highlighters[element.Highlighter.Id] = element.Highlighter;
    });
    Signal<HighlighterIdList>(markup, "_HighlightersRemoved").Advise(myLifetime, list =>
    {
      foreach (var id in list.Ids) Highlighters.TryRemove(id, out _);
    });
    Api.MarkupSessions[id] = markup;
  });

  /// <summary>Runs the action on the editor's thread and waits for it.</summary>
  private void Run(System.Action action)
  {
    using var done = new System.Threading.ManualResetEventSlim();
    Scheduler.Queue(() =>
    {
      try { action(); }
      finally { done.Set(); }
    });
    done.Wait();
  }

  private static RdSignal<T> Signal<T>(object model, string field) =>
    (RdSignal<T>)model.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(model);
}
