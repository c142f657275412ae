/*
 * Value-compared record naming a frame's module, namespace, type and method.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Client.CallStacks
{
  public record StackFrameIdentity(
    [NotNull] string ModuleName,
    [NotNull] string NamespaceName,
    [NotNull] string TypeName,
    [NotNull] string MethodName)
  {
    /// <summary>
    /// An empty namespace still gives a leading dot, e.g. ".Foo".
    /// </summary>
    public string FullTypeName => NamespaceName + "." + TypeName;
  }
}
