// Stand-in for the vendor platform's Nothing: a type with no values, the value type of a failed
// Result that converts to a Result of any type.
namespace JetBrains.Core
{
  public abstract class Nothing
  {
    private Nothing() { }
  }
}
