/*
 * Describes a resolved method or type by name, location, Fqn and signature.
 */
namespace DPA.Monitoring.Services.Issues;

public record struct ResolvedName(bool IsMethod, string EntityName, string EntityLocation, string Fqn, string Signature);
