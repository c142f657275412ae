// Stand-in for the vendor platform's ChangeManager: the hub through which the shell's models
// (documents, project model) tell of their changes; a host here.
namespace JetBrains.Application.changes
{
  [ShellComponent]
  public class ChangeManager
  {
    /// <summary>Fires with each change that a provider tells of.</summary>
    public JetBrains.Collections.Viewable.ISignal<ChangeEventArgs> Changed2 { get; } = new JetBrains.Collections.Viewable.Signal<ChangeEventArgs>();

    public void RegisterChangeProvider(JetBrains.Lifetimes.Lifetime lifetime, object provider) { }

    /// <summary>Tells the listeners of Changed2 of one provider's change.</summary>
    public void OnProviderChanged(object provider, object change) => Changed2.Fire(new ChangeEventArgs(new ChangeMap(provider, change)));
  }
}
