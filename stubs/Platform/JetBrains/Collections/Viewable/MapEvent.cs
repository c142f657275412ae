// Stand-in for the vendor platform's MapEvent: one change of a viewable map.
namespace JetBrains.Collections.Viewable
{
  public readonly struct MapEvent<TK, TV>
  {
    public MapEvent(AddUpdateRemove kind, TK key, TV oldValue, TV newValue)
    {
      Kind = kind;
      Key = key;
      OldValue = oldValue;
      NewValue = newValue;
    }

    public AddUpdateRemove Kind { get; }
    public TK Key { get; }
    public TV OldValue { get; }
    public TV NewValue { get; }
    public bool IsAdd => Kind == AddUpdateRemove.Add;
    public bool IsUpdate => Kind == AddUpdateRemove.Update;
    public bool IsRemove => Kind == AddUpdateRemove.Remove;

    public static MapEvent<TK, TV> Add(TK key, TV value) => new MapEvent<TK, TV>(AddUpdateRemove.Add, key, default, value);
    public static MapEvent<TK, TV> Update(TK key, TV oldValue, TV newValue) => new MapEvent<TK, TV>(AddUpdateRemove.Update, key, oldValue, newValue);
    public static MapEvent<TK, TV> Remove(TK key, TV oldValue) => new MapEvent<TK, TV>(AddUpdateRemove.Remove, key, oldValue, default);

    public override string ToString() => $"{Kind} {Key}: {OldValue} -> {NewValue}";
  }
}
