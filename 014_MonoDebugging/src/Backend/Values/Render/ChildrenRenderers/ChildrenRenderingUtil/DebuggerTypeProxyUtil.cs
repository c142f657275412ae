using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using TypeSystem;

namespace Mono.Debugging.Backend.Values.Render.ChildrenRenderers.ChildrenRenderingUtil
{
  public static class DebuggerTypeProxyUtil
  {
    /// <summary>
    /// The type the type's <c>[DebuggerTypeProxy]</c> names, found in the frame's app domain (a name
    /// without an assembly is looked up in the type's own one) and closed over the type's generic
    /// arguments; null when the type has none or it cannot be found.
    /// </summary>
    [CanBeNull]
    public static IMetadataTypeLite GetProxyType([NotNull] this IMetadataTypeLite type, [NotNull] IStackFrame frame, [NotNull] ILogger logger, bool inherit)
    {
      var attribute = type.GetKnownAttributes(inherit).OfType<DebuggerTypeProxyAttribute>().FirstOrDefault();
      if (attribute == null)
        return null;

      var proxyName = TypeNamesUtil.ParseTypeName(attribute.ProxyTypeName) as IMetadataClassType;
      var proxyType = proxyName == null ? null : frame.DebuggerSession.TypeUniverse.GetTypeByAssemblyQualifiedName(frame, proxyName);
      if (proxyType == null)
      {
        logger.Trace($"Cannot load proxy type {attribute.ProxyTypeName} for type {type.FullName}");
        return null;
      }

      return proxyType.GenericParameterCount > 0 ? proxyType.MakeGenericType(type.GenericArguments) : proxyType;
    }
  }
}
