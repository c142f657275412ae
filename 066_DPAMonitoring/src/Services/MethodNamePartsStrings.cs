namespace DPA.Monitoring.Services;

/// <summary>A method's name parts as plain strings, as they cross the protocol.</summary>
public record struct MethodNamePartsStrings(string NamespaceAndType, string Name, string EtwSignature);
