using LanraRio.Wpf.XamlReloader.Execution.Actions;

namespace LanraRio.Wpf.XamlReloader.Planning;

/// <summary>
/// An action tagged with the phase it runs in. The planner runs all actions of one phase before
/// the next, in the order the phases are declared here: the tree is changed first, new children
/// are laid into their parents, names are registered, handlers connected, initialization is
/// finished, and bindings come last.
/// </summary>
public abstract record PhasedAction(IReloadAction Action)
{
  public abstract int Order { get; }

  public sealed record Mutation(IReloadAction Action) : PhasedAction(Action)
  {
    public override int Order => 0;
  }

  public sealed record Layout(IReloadAction Action) : PhasedAction(Action)
  {
    public override int Order => 1;
  }

  public sealed record Register(IReloadAction Action) : PhasedAction(Action)
  {
    public override int Order => 2;
  }

  public sealed record Connect(IReloadAction Action) : PhasedAction(Action)
  {
    public override int Order => 3;
  }

  public sealed record Commit(IReloadAction Action) : PhasedAction(Action)
  {
    public override int Order => 4;
  }

  public sealed record PostCommit(IReloadAction Action) : PhasedAction(Action)
  {
    public override int Order => 5;
  }
}
