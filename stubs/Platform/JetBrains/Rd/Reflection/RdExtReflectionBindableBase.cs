// Stand-in for the vendor platform's RdExtReflectionBindableBase: a reflection-based model bound at
// the top of a protocol (see ReflectionSerializersFacade.InitBind).
namespace JetBrains.Rd.Reflection
{
  public abstract class RdExtReflectionBindableBase : RdReflectionBindableBase
  {
  }
}
