// Stand-in for the vendor platform's TreeGridActionData: a list of the IDE's UI with its items, its
// selected one and the lifetime of both, for the actions of its toolbar.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public sealed class TreeGridActionData<T>
  {
    public TreeGridActionData(IProperty<T> selected, ListEvents<T> items, Lifetime lifetime, IconHostBase iconHost, BeTreeGrid grid)
    {
      Selected = selected;
      Items = items;
      Lifetime = lifetime;
      Grid = grid;
    }

    public IProperty<T> Selected { get; }
    public ListEvents<T> Items { get; }
    public Lifetime Lifetime { get; }
    public BeTreeGrid Grid { get; }
  }
}
