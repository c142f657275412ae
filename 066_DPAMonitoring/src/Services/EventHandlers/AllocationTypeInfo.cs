/*
 * Holds three strings, Fqn, TypeName and Namespace, with value equality.
 */
namespace DPA.Monitoring.Services.EventHandlers
{
    public record struct AllocationTypeInfo(string Fqn, string TypeName, string Namespace);
}
