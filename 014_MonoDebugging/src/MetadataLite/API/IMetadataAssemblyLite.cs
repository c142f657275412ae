using System;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataAssemblyLite
  {
    [NotNull] string Name { get; }

    Guid? Mvid { get; }
  }
}
