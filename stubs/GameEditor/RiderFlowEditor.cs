// Stand-in for the game editor's side of the game-engine plug-in (the editor is a host program that
// is not rebuilt). Its plug-in serves its protocol on a loopback port, which it writes into the
// project's Library/RiderFlowProtocolInstance.json for the backend to find. To each connection of the
// backend it publishes its models anew: the editor's model with the documents open in the editor
// (each with its markup session), the registry of highlighters it knows (the default one, with none,
// at first, then the one it keeps), and the models of the backend's logs and background tasks; it
// keeps the highlighters that the backend sends for the documents while the connection lasts.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Text;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.BackgroundTask;
using JetBrains.Rider.Model.Loggers;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.RiderFlow.BackendHost;

public sealed class RiderFlowEditor
{
  private readonly Dictionary<string, string> myDocuments = new Dictionary<string, string>();
  private bool myRegistryKnown;
  private Lifetime myConnection;

  public RiderFlowEditor(Lifetime lifetime, string projectFolder)
  {
    Scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Game editor");
    var wire = new SocketWire.Server(lifetime, Scheduler, null, "Game editor");
    var protocol = new Protocol("UnityEditorPlugin", new Serializers(), new Identities(IdKind.Server), Scheduler, wire, lifetime);
    wire.Connected.WhenTrue(lifetime, connection => Scheduler.Queue(() =>
    {
      if (!connection.IsAlive) return;
      myConnection = connection;
      Model = new UnitySolutionModel(connection, protocol);
      Registration = new HighlighterRegistrationHostModel(connection, protocol);
      Registration.Registry.Value = myRegistryKnown ? new CachedRegistryModel() : new DefaultRegistryModel(new List<string>());
      myRegistryKnown = true;
      Api = new RiderFlowApi();
      Model.RiderFlowModel.Value = Api;
      Logs = new LoggerModel(connection, protocol);
      Tasks = new BackgroundTasksModel(connection, protocol);
      connection.OnTermination(Highlighters.Clear);
      foreach (var (path, text) in myDocuments) Open(path, text);
      Connected.Value = true;
      connection.OnTermination(() => Connected.Value = false);
    }));
    Directory.CreateDirectory(Path.Combine(projectFolder, "Library"));
    File.WriteAllText(Path.Combine(projectFolder, "Library", "RiderFlowProtocolInstance.json"), wire.Port.ToString());
  }

  /// <summary>Whether a backend is connected, with the editor's models of its connection published.</summary>
  public IViewableProperty<bool> Connected { get; } = new ViewableProperty<bool>(false);

  public IScheduler Scheduler { get; }
  public UnitySolutionModel Model { get; private set; }
  public HighlighterRegistrationHostModel Registration { get; private set; }
  public RiderFlowApi Api { get; private set; }
  public LoggerModel Logs { get; private set; }
  public BackgroundTasksModel Tasks { get; private set; }

  /// <summary>The highlighters that the backend sent for each document's markup, by id.</summary>
  public ConcurrentDictionary<long, HighlighterModel> Highlighters { get; } = new ConcurrentDictionary<long, HighlighterModel>();

  /// <summary>Opens the file with its text in an editor, with a markup session.</summary>
  public void OpenDocument(string path, string text) => Run(() =>
  {
    myDocuments[path] = text;
    if (Connected.Value) Open(path, text);
  });

  private void Open(string path, string text)
  {
    var id = new RdFileDocumentId(path);
    var document = new UnityDocumentModel(new List<DocumentExtension>(), CreationSide.Frontend, false);
    Api.Documents[id] = document;
    document.Text.Reset(text);
    var markup = new UnityMarkupModel();
    // The model's classes are the backend's side of the protocol: what the backend sends, the
    // editor receives through the same signals.
    Signal<HighlighterList>(markup, "_HighlightersAdded").Advise(myConnection, list =>
    {
      foreach (var element in list.Highlighters) Highlighters[element.Highlighter.Id] = element.Highlighter;
    });
    Signal<HighlighterIdList>(markup, "_HighlightersRemoved").Advise(myConnection, list =>
    {
      foreach (var id in list.Ids) Highlighters.TryRemove(id, out _);
    });
    Api.MarkupSessions[id] = markup;
  }

  /// <summary>Types the text at the start of the open document.</summary>
  public void Type(string path, string text) => Run(() =>
  {
    var buffer = ((UnityDocumentModel)Api.Documents[new RdFileDocumentId(path)]).Text;
    buffer.Fire(new RdTextChange(RdTextChangeKind.Insert, 0, "", text, buffer.Text.Length + text.Length));
    myDocuments[path] = buffer.Text;
  });

  /// <summary>Sends the error report to the backend and waits a minute at most for its answer.</summary>
  public SubmitErrorResponseEntry SubmitError(SubmitErrorEntry entry)
  {
    var answer = new System.Threading.Tasks.TaskCompletionSource<SubmitErrorResponseEntry>();
    Run(() =>
    {
      var model = Api.SubmitLogsModel;
      Signal<SubmitErrorResponseEntry>(model, "_SubmitErrorResponse").Advise(myConnection, response =>
      {
        if (response.RequestId == entry.RequestId) answer.TrySetResult(response);
      });
      Signal<SubmitErrorEntry>(model, "_SubmitError").Fire(entry);
    });
    return answer.Task.Wait(System.TimeSpan.FromMinutes(1)) ? answer.Task.Result : null;
  }

  /// <summary>Runs the action on the editor's thread and waits for it.</summary>
  public void Run(System.Action action)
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
