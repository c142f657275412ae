// Stand-in for the vendor IDE's code model: an attribute applied to an element, with its
// positional and named arguments.
namespace JetBrains.MelbeTra.Psi
{
  public interface IAttributeInstance
  {
    AttributeValue PositionParameter(int paramIndex);
    AttributeValue NamedParameter(string name);
    /// <summary>The full name of the attribute's type.</summary>
    JetBrains.Metadata.Reader.API.IClrTypeName GetClrName();
  }
}
