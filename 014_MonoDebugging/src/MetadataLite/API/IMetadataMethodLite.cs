using JetBrains.Metadata.Access;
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

    uint MetadataToken { get; }

    bool IsPublic { get; }

    /// <summary>The type that declares the method; the same as OwnerType.</summary>

    bool HasCustomAttribute([NotNull] string attributeFullName);

    [NotNull] IMetadataMethodLite GetGenericDefinition();

    /// <summary>The generic method definition instantiated with the type arguments.</summary>
    [NotNull] IMetadataMethodLite MakeGenericMethod([NotNull] params IMetadataTypeLite[] arguments);
  }
}
