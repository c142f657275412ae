namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>A value of a primitive type (bool, char, the numbers, IntPtr) read as a boxed CLR value.</summary>
  public interface IPrimitiveValueRole<TValue> : IValueRole<TValue>
  {
    object GetPrimitive();
  }

  public interface IStringValueRole<TValue> : IValueRole<TValue>
  {
    string GetString();
  }
}
