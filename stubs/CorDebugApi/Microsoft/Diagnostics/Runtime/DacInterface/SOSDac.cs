// Stand-in for the wrapper of the runtime's native SOS DAC interface (ISOSDacInterface), which the served
// reader of the runtime's data keeps internal: only the name of the method that the SOS method locator
// finds on the reader's own instance by reflection. The reader's instance does the work.
namespace Microsoft.Diagnostics.Runtime.DacInterface
{
  public sealed class SOSDac
  {
    public int GetMethodDescData(ulong methodDesc, ulong ip, out MethodDescData data) => throw new System.NotSupportedException("The runtime's SOS DAC interface is reached through the reader's own instance");
  }
}
