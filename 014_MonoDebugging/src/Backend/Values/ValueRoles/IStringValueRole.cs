/*
 * Declares a role that reads a value as a string, in untyped and typed forms.
 */
namespace Mono.Debugging.Backend.Values.ValueRoles
{
  public interface IStringValueRole : IValueRole
  {
    string GetString();
  }

  public interface IStringValueRole<TValue> : IStringValueRole, IValueRole<TValue>
  {
  }
}
