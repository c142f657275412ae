using System;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataAssemblyLite
  {
    [NotNull] string Name { get; }

    /// <summary>The assembly's display name (name, version, culture, public key token).</summary>
    [NotNull] string FullName { get; }

    Guid? Mvid { get; }
  }
}
