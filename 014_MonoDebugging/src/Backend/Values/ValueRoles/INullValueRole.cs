namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>The role of a null reference: it has a declared type at most, and nothing to read.</summary>
  public interface INullValueRole : IValueRole
  {
  }
}
