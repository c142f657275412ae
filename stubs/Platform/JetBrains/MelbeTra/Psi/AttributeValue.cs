// Stand-in for the vendor IDE's code model: an attribute argument; a constant one has its value.
namespace JetBrains.MelbeTra.Psi
{
  public sealed class AttributeValue
  {
    public AttributeValue(ConstantValue constantValue) => ConstantValue = constantValue;

    public bool IsConstant => ConstantValue != null;
    public ConstantValue ConstantValue { get; }
  }
}
