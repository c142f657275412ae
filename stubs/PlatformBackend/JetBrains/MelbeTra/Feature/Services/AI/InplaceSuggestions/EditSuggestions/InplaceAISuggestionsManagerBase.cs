// Stand-in for the vendor platform's InplaceAISuggestionsManagerBase: the editor's watch of the
// documents' changes that the assistant's inplace suggestions follow. The editor is the IDE's:
// the watch only follows the documents' changes while it is subscribed.
using JetBrains.Application.changes;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions
{
  public abstract class InplaceAISuggestionsManagerBase
  {
    protected readonly Lifetime myLifetime;
    private readonly ChangeManager myChangeManager;
    private LifetimeDefinition mySubscription;

    protected InplaceAISuggestionsManagerBase(ISolution solution, ChangeManager changeManager,
      ITextControlManager textControlManager, DocumentManager documentManager)
    {
      myLifetime = solution.GetSolutionLifetimes().UntilSolutionCloseLifetime;
      myChangeManager = changeManager;
    }

    /// <summary>Whether the documents' changes are followed.</summary>
    public bool IsSubscribedToDocumentChanges => mySubscription != null;

    /// <summary>The documents' changes seen since the subscription began.</summary>
    public int DocumentChangesSeen { get; private set; }

    protected void SubscribeToDocumentChanges()
    {
      if (mySubscription != null) return;
      mySubscription = myLifetime.CreateNested();
      DocumentChangesSeen = 0;
      myChangeManager.Changed2.Advise(mySubscription.Lifetime, _ => DocumentChangesSeen++);
    }

    protected void UnsubscribeFromDocumentChanges()
    {
      mySubscription?.Terminate();
      mySubscription = null;
    }
  }
}
