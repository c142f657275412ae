using JetBrains.Annotations;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client.Values
{
  /// <summary>A type parameter of the frame's method or type (its name), with the type it stands for there.</summary>
  public interface ITypeVariableValueEntity : IValueEntity
  {
    [NotNull] IMetadataTypeLite Type { get; }
  }
}
