using JetBrains.Annotations;
using JetBrains.Metadata.Utils;

namespace Mono.Debugging.Client
{
  /// <summary>Tells by its assembly whether code is the user's; providers of higher priority are asked first.</summary>
  public interface ICustomExternalCodeInfoProvider
  {
    int Priority { get; }

    ExternalCodeInfo GetExternalCodeInfo([NotNull] AssemblyNameInfo assemblyNameInfo);
  }
}
