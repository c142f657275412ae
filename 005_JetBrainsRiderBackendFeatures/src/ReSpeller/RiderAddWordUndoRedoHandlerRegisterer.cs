/*
 * Connects spelling-settings undo/redo handlers to the frontend. For each handler it adds a
 * protocol handler, keyed by the document's full path, to the spell checker model's collection.
 * Undo and Redo signals from the frontend are forwarded to that handler, and the entry is removed
 * once the frontend marks it expired.
 */
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.ReSpeller.Bulbs;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [SolutionComponent]
  public class RiderAddWordUndoRedoHandlerRegisterer : AddWordUndoRedoHandlerRegistererStub
  {
    private readonly Lifetime myLifetime;
    private readonly SpellCheckerModel mySpellCheckerModel;
    public RiderAddWordUndoRedoHandlerRegisterer(ISolution solution, Lifetime lifetime)
    {
      myLifetime = lifetime;
      mySpellCheckerModel = solution.GetProtocolSolution().GetSpellCheckerModel();
    }
    public override void RegisterHandler(ISpellCheckingSettingsUndoRedoHandler handler, ITreeNode contextNode)
    {
      // Each registration gets a nested lifetime under the component's lifetime. The Undo, Redo
      // and Expired subscriptions below end when it is terminated on expiry, or when the parent
      // lifetime ends.
      var lifetimeDefinition = Lifetime.Define(myLifetime);
      var lifetime = lifetimeDefinition.Lifetime;
      var document = contextNode.GetSourceFile()?.Document;
      // Only a Rider document supplies the path the protocol handler needs. Nodes with no source
      // file or another document kind are not registered.
      if (!(document is JetBrains.RdBackend.Common.Features.Documents.RiderDocument riderDocument))
        return;
      var undoRedoHandler = new RdAddWordUndoRedoHandler(riderDocument.FullPath);
      // On expiry the subscriptions end first, and then the handler is taken out of the model's
      // collection, so the frontend no longer sees it.
      undoRedoHandler.Expired.WhenTrue(lifetime, expired =>
      {
        lifetimeDefinition.Terminate();
        mySpellCheckerModel.AddWordUndoRedoHandlers.Remove(undoRedoHandler);
      });
      undoRedoHandler.Undo.Advise(lifetime, _ => handler.Undo());
      undoRedoHandler.Redo.Advise(lifetime, _ => handler.Redo());
      // The handler joins the model only after its Undo and Redo signals are already wired to the
      // settings handler.
      mySpellCheckerModel.AddWordUndoRedoHandlers.Add(undoRedoHandler);
    }
  }
}
