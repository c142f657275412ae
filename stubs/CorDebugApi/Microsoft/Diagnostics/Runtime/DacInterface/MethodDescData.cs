// Stand-in for the record of a method description that the runtime's native SOS DAC interface fills, which the
// served reader of the runtime's data keeps internal: only the field that the SOS method locator reads by name.
namespace Microsoft.Diagnostics.Runtime.DacInterface
{
  public struct MethodDescData
  {
    public uint MDToken;
  }
}
