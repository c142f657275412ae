using JetBrains.Annotations;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.Services
{
  /// <summary>Tells the runtime type of a debuggee value.</summary>
  public interface IValueMetadataProvider<in TValue>
  {
    /// <summary>The exact type of the value in the debuggee, not its declared type.</summary>
    [NotNull] IMetadataTypeLite GetValueType([NotNull] TValue value);
  }
}
