using System.Linq;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.FunctionApp;

/// <summary>
/// A method that the Functions host runs as a function: one marked with the isolated worker's
/// Function attribute or the in-process SDK's FunctionName attribute, whose first argument names it.
/// </summary>
internal static class FunctionAppMethod
{
  private static readonly ClrTypeName ourIsolatedFunctionAttribute = new("Microsoft.Azure.Functions.Worker.FunctionAttribute");
  private static readonly ClrTypeName ourInProcessFunctionAttribute = new("Microsoft.Azure.WebJobs.FunctionNameAttribute");

  public static bool IsSuitableFunctionAppMethod(IMethod method) => GetFunctionAttribute(method) != null;

  /// <summary>
  /// The name the function has in its attribute; the method's own name where the attribute names none.
  /// </summary>
  public static string GetFunctionName(IMethod method) =>
    GetFunctionAttribute(method)?.PositionParameter(0)?.ConstantValue?.Value as string ?? method.ShortName;

  private static IAttributeInstance GetFunctionAttribute(IMethod method) =>
    method.GetAttributeInstances(ourIsolatedFunctionAttribute, AttributesSource.Self)
      .Concat(method.GetAttributeInstances(ourInProcessFunctionAttribute, AttributesSource.Self))
      .FirstOrDefault();
}
