// Stand-in for the vendor platform's ListEvent: one change of a viewable list.
namespace JetBrains.Collections.Viewable
{
  public readonly struct ListEvent<T>
  {
    public ListEvent(AddUpdateRemove kind, int index, T oldValue, T newValue)
    {
      Kind = kind;
      Index = index;
      OldValue = oldValue;
      NewValue = newValue;
    }

    public AddUpdateRemove Kind { get; }
    public int Index { get; }
    public T OldValue { get; }
    public T NewValue { get; }

    public override string ToString() => $"{Kind} [{Index}]: {OldValue} -> {NewValue}";
  }
}
