/*
 * Pairs a function identifier with its method and exposes name parts and module name through
 * IPayloadWithMethod.
 */
using DPA.Core.Model;
using JetBrains.Common.Util.Metadata;

namespace DPA.Monitoring.Services.EventHandlers.Hotspots;

public record HotspotPayload(FunctionUIDm Fuid, Method MethodDetails) : IPayloadWithMethod
{
  /// <summary>
  /// Falls back to the method itself when it has no async declaration method.
  /// </summary>
  public MethodNameParts Method => (MethodDetails.AsyncDeclarationMethod ?? MethodDetails).NameParts;

  public MethodNameParts OriginalMethod => MethodDetails.NameParts;

  public string ModuleName => MethodDetails.Module.Name;
}
