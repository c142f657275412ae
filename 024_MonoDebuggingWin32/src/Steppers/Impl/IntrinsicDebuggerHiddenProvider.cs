using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  /// <summary>
  /// Hides intrinsic methods, and methods on intrinsic types, from stepping.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class IntrinsicDebuggerHiddenProvider : IAdditionalDebuggerHiddenProvider
  {
    // System.Runtime.CompilerServices.IntrinsicAttribute is a runtime, private, and doesn't have a virtual path, so we hardcode its name
    private const string IntrinsicAttributeName =
      "System.Runtime.CompilerServices.IntrinsicAttribute";

    public bool IsHidden(IMetadataMethod metadataMethod)
    {
      // The attribute is matched by its full name string because it cannot be referenced as a
      // type.
      return metadataMethod.HasCustomAttribute(IntrinsicAttributeName)
             || metadataMethod.DeclaringType.HasCustomAttribute(
               IntrinsicAttributeName);
    }
  }
}
