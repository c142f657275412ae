// Stand-in for the vendor platform's ResxEditorDeferredActionsDispatcher: runs actions on the editor's
// context once the editor has one (at once where it has), in the order they came.
using System;
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  [SolutionComponent]
  public class ResxEditorDeferredActionsDispatcher
  {
    private readonly Queue<Action<ResxEditorContext>> myPending = new Queue<Action<ResxEditorContext>>();
    private ResxEditorContext myContext;

    public void WhenReady(Action<ResxEditorContext> action)
    {
      lock (myPending)
      {
        if (myContext == null)
        {
          myPending.Enqueue(action);
          return;
        }
      }
      action(myContext);
    }

    public void SetReady(ResxEditorContext context)
    {
      var pending = new List<Action<ResxEditorContext>>();
      lock (myPending)
      {
        myContext = context;
        while (myPending.Count > 0) pending.Add(myPending.Dequeue());
      }
      foreach (var action in pending) action(context);
    }
  }
}
