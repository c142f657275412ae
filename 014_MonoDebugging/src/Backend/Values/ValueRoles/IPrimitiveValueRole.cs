namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>A value of a primitive type (bool, char, the numbers, IntPtr) read as a boxed CLR value.</summary>
  public interface IPrimitiveValueRole : IValueRole
  {
    object GetPrimitive();
  }

  public interface IPrimitiveValueRole<TValue> : IPrimitiveValueRole, IValueRole<TValue>
  {
  }
}
