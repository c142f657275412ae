// Stand-in for the vendor platform's TextControlHostBase: the backend side of the editors that the
// IDE shows. For each editor model in a document model of the protocol solution it creates a
// backend editor of that document, for as long as the model stays; it opens editors for the
// backend (adding their models, which the IDE then shows), finds the editors of a document, and
// reports its editors when the IDE checks that both sides agree.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  public abstract class TextControlHostBase : ITextControlIdHost, ITextControlHost
  {
    public static readonly Key<TextControlId> TextControlModelIdKey = new Key<TextControlId>("TextControlModelId");

    private readonly Dictionary<TextControlId, ITextControl> myTextControls = new Dictionary<TextControlId, ITextControl>();
    private int myNextNumber;

    protected TextControlHostBase(Lifetime lifetime, ILogger logger, ITextControlCreator textControlCreator, IShellLocks locks,
      RunningTextControls runningTextControls, DocumentHostBase documentHost, ISolution solution, SettingsModel protocolSettings, IRiderAssertion riderAssertion)
    {
      Lifetime = lifetime;
      Logger = logger;
      TextControlCreator = textControlCreator;
      RunningTextControls = runningTextControls;
      DocumentHost = documentHost;
      Solution = solution;
    }

    protected Lifetime Lifetime { get; }
    protected ILogger Logger { get; }
    protected ITextControlCreator TextControlCreator { get; }
    protected RunningTextControls RunningTextControls { get; }
    protected DocumentHostBase DocumentHost { get; }
    protected ISolution Solution { get; }

    private DocumentsOperationModel DocumentsModel => Solution.GetProtocolSolution().DocumentsOperationModel;

    public abstract TextControlModel GetTextControlModel(ITextControl textControl);

    public TextControlId GetTextControlId(ITextControl textControl) => textControl.GetTextControlId();

    /// <summary>Calls the handler for each editor model of each document, with a lifetime that ends when the model goes.</summary>
    protected void ViewTextControlModels(Lifetime lifetime, Action<Lifetime, TextControlId, TextControlModel> handler) =>
      DocumentsModel.Documents.View(lifetime, (documentLifetime, _, document) => document.TextControls.View(documentLifetime, handler));

    /// <summary>Creates the backend editor of an editor model, which lives as long as the model.</summary>
    protected ITextControl CreateTextControl(TextControlId textControlId, Lifetime lifetime, TextControlModel textControlModel)
    {
      var document = GetDocument(textControlId.DocumentId);
      var textControl = TextControlCreator.CreateTextControl(lifetime, document);
      textControl.PutData(TextControlModelIdKey, textControlId);
      textControl.PutData(TextControlSynchronizer.Key, new TextControlSynchronizer(textControlModel));
      textControlModel.Visible.Advise(lifetime, visible => textControl.Window.IsVisibleOnScreen.Value = visible);
      lock (myTextControls) myTextControls[textControlId] = textControl;
      lifetime.OnTermination(() => { lock (myTextControls) myTextControls.Remove(textControlId); });
      RunningTextControls.Add(lifetime, textControl);
      Logger.Verbose($"Created the editor {textControlId}");
      return textControl;
    }

    private IDocument GetDocument(RdDocumentId documentId)
    {
      if (DocumentHost.OpenedDocuments.TryGetValue(documentId, out var opened)) return opened;
      var model = DocumentsModel.Documents[documentId];
      return new RiderDocument(documentId.ToDebugString(), model.Text.Text);
    }

    public ITextControl TryGetTextControl(TextControlId textControlId)
    {
      lock (myTextControls) return textControlId != null && myTextControls.TryGetValue(textControlId, out var textControl) ? textControl : null;
    }

    public IReadOnlyList<TextControlId> GetTextControlIds(IDocument document)
    {
      lock (myTextControls) return myTextControls.Where(pair => pair.Value.Document == document).Select(pair => pair.Key).ToList();
    }

    public IReadOnlyList<ITextControl> GetAllTextControls(IDocument document)
    {
      lock (myTextControls) return myTextControls.Values.Where(textControl => textControl.Document == document).ToList();
    }

    public IReadOnlyList<ITextControl> GetTextControls(IDocument document) => GetAllTextControls(document);

    public IReadOnlyList<ITextControl> GetTextControls()
    {
      lock (myTextControls) return myTextControls.Values.ToList();
    }

    /// <summary>Calls the handler for each backend editor, with a lifetime that ends with the editor.</summary>
    public void ViewHostTextControls(Lifetime lifetime, Action<Lifetime, TextControlId, ITextControl> handler) =>
      RunningTextControls.TextControls.View(lifetime, (textControlLifetime, textControl) =>
      {
        var id = textControl.GetTextControlId();
        if (id != null) handler(textControlLifetime, id, textControl);
      });

    /// <summary>The id of a new editor of the project file's document.</summary>
    public TextControlId CreateNewTextControlId(IProjectFile projectFile, TextControlLocation location) =>
      CreateDefaultTextControlId(projectFile.Location, location);

    public TextControlId CreateDefaultTextControlId(VirtualFileSystemPath path, TextControlLocation location) =>
      new TextControlId(new RdFileDocumentId(path.FullPath), location, System.Threading.Interlocked.Increment(ref myNextNumber));

    /// <summary>Opens an editor for the IDE to show: its model is added to the document's model, which creates the backend editor.</summary>
    public ITextControl BindEditor(TextControlId textControlId, IProjectFile projectFile, bool activate)
    {
      var documents = DocumentsModel.Documents;
      if (!documents.TryGetValue(textControlId.DocumentId, out var document))
      {
        DocumentHost.RegisterDocument(textControlId.DocumentId, projectFile);
        document = documents[textControlId.DocumentId];
      }
      var model = new TextControlModel();
      document.TextControls[textControlId] = model;
      var textControl = TryGetTextControl(textControlId);
      model.Visible.Value = true;
      return textControl;
    }

    /// <summary>Logs the editors that the two sides do not agree on.</summary>
    protected void CheckSyncWithFrontEnd(Unit _)
    {
      var models = DocumentsModel.Documents.Values.SelectMany(document => document.TextControls.Keys).ToHashSet();
      lock (myTextControls)
      {
        foreach (var id in models.Where(id => !myTextControls.ContainsKey(id)))
          Logger.Warn($"The IDE shows the editor {id}, which the backend does not have");
        foreach (var id in myTextControls.Keys.Where(id => !models.Contains(id)))
          Logger.Warn($"The backend has the editor {id}, which the IDE does not show");
      }
    }

    /// <summary>The backend's editors, one a line.</summary>
    protected string DumpBackend(Unit _)
    {
      lock (myTextControls) return string.Join(Environment.NewLine, myTextControls.Select(pair => $"{pair.Key}: {pair.Value}"));
    }
  }
}
