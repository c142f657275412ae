// Stand-in for the vendor platform's ChangeManager: the hub through which the shell's models
// (documents, project model) tell of their changes: each change, with the model that made it,
// goes to those that advise Changed.
using JetBrains.Collections.Viewable;

namespace JetBrains.Application.changes
{
  [ShellComponent]
  public class ChangeManager
  {
    private readonly Signal<ChangeEventArgs> myChanged = new Signal<ChangeEventArgs>();

    public ISource<ChangeEventArgs> Changed => myChanged;

    public void OnProviderChanged(object changeSource, object change) => myChanged.Fire(new ChangeEventArgs(new ChangeMap(changeSource, change)));
  }
}
