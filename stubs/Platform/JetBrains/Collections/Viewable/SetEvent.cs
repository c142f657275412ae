// Stand-in for the vendor platform's SetEvent: one change of a viewable set.
namespace JetBrains.Collections.Viewable
{
  public readonly struct SetEvent<T>
  {
    public SetEvent(AddRemove kind, T value)
    {
      Kind = kind;
      Value = value;
    }

    public AddRemove Kind { get; }
    public T Value { get; }

    public override string ToString() => $"{Kind} {Value}";
  }
}
