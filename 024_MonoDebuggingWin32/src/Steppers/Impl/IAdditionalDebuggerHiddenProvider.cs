using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  /// <summary>
  /// Marks methods that stepping and the return values skip as if they were debugger-hidden, beside
  /// those that carry the attribute.
  /// </summary>
  public interface IAdditionalDebuggerHiddenProvider
  {
    bool IsHidden([NotNull] IMetadataMethod metadataMethod);
  }
}
