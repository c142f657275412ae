// Stand-in for the vendor IDE's code model: the value of a constant expression.
namespace JetBrains.MelbeTra.Psi
{
  public sealed class ConstantValue
  {
    public ConstantValue(object value) => Value = value;

    public object Value { get; }
    public bool IsString() => Value is string;

    /// <summary>The value as a string, null where it is none.</summary>
    public string AsString() => Value as string;
  }
}
