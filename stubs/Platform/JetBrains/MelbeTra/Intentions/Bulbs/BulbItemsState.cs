// Stand-in for the vendor platform's BulbItemsState: the stage of collecting the bulb menu's items at the caret.
namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public class BulbItemsState
  {
    public static readonly BulbItemsState Empty = new BulbItemsState("Empty");

    protected BulbItemsState(string name) { Name = name; }

    public string Name { get; }
  }

  /// <summary>The items are collected.</summary>
  public class BulbItemsReadyState : BulbItemsState
  {
    public BulbItemsReadyState() : base("Ready")
    {
    }
  }
}
