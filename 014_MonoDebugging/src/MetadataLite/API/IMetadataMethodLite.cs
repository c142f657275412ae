using System;
using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  public interface IMetadataMethodLite : IMetadataTypeMemberLite, IEquatable<IMetadataMethodLite>
  {
    [NotNull] IMetadataParameterLite[] Parameters { get; }

    [NotNull] IMetadataTypeLite ReturnType { get; }

    bool IsGenericMethod { get; }

    /// <summary>Arguments of an instantiated generic method, or the parameters of its definition.</summary>
    [NotNull] IMetadataTypeLite[] GenericArguments { get; }

    bool IsConstructor { get; }
    bool IsVirtual { get; }
    bool IsAbstract { get; }

    uint Token { get; }

    [NotNull] IMetadataMethodLite GetGenericDefinition();
  }
}
