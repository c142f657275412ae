// Stand-in for the vendor platform's ChangeManager: the hub through which the shell's models
// (documents, project model) tell of their changes: each change, with the model that made it,
// goes to those that advise Changed (or Changed2, the same signal).
using JetBrains.Collections.Viewable;

namespace JetBrains.Application.changes
{
  [ShellComponent]
  public class ChangeManager
  {
    /// <summary>Fires with each change that a provider tells of.</summary>
    public ISignal<ChangeEventArgs> Changed2 { get; } = new Signal<ChangeEventArgs>();

    public ISource<ChangeEventArgs> Changed => Changed2;

    public void RegisterChangeProvider(JetBrains.Lifetimes.Lifetime lifetime, object provider) { }

    public void OnProviderChanged(object changeSource, object change) => Changed2.Fire(new ChangeEventArgs(new ChangeMap(changeSource, change)));
  }
}
