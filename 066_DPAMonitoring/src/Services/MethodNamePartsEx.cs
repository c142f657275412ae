/*
 * Converts MethodNameParts into MethodNamePartsStrings by copying its namespace-and-type, name and
 * ETW signature, in that order.
 */
using DPA.Core.Model;

namespace DPA.Monitoring.Services;

public static class MethodNamePartsEx
{
  public static MethodNamePartsStrings ToMethodNamePartsStrings(this MethodNameParts methodNameParts) =>
    new(methodNameParts.NamespaceAndType, methodNameParts.Name, methodNameParts.EtwSignature);
}
