// Stand-in for the vendor platform's BulbActionBase: an action of the menu at the caret that changes
// the code model in a transaction, then does what it returns in the editor.
using System;
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.Bulbs
{
  public abstract class BulbActionBase : IBulbAction
  {
    public abstract string Text { get; }

    protected abstract Action<ITextControl> ExecutePsiTransaction(ISolution solution, IProgressIndicator progress);

    public virtual void Execute(ISolution solution, ITextControl textControl) =>
      ExecutePsiTransaction(solution, NullProgressIndicator.Create())?.Invoke(textControl);
  }
}
