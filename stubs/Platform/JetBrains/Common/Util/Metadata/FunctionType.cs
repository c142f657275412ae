// Stand-in for the vendor platform's FunctionType: what kind of code a profiled function is.
namespace JetBrains.Common.Util.Metadata
{
  public enum FunctionType : byte
  {
    ManagedMethod,
    Native,
    Special,
    ThreadRoot
  }
}
