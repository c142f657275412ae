using JetBrains.Annotations;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>
  /// Represents the short information about the method call.
  /// </summary>
  public class CallStackElementShortInfo
  {
    /// <summary>
    /// Metadata token of the method the frame refers to.
    /// </summary>
    public uint MetadataToken { get; }

    /// <summary>
    /// The relative IL offset inside the current method.
    /// </summary>
    public uint IlOffset { get; }

    /// <summary>
    /// The name of the method.
    /// </summary>
    [CanBeNull]
    public string Identifier { get; }

    /// <summary>
    /// The identifier may be null, in which case ToString prints an empty name.
    /// </summary>
    public CallStackElementShortInfo(uint metadataToken, uint ilOffset, [CanBeNull] string identifier)
    {
      MetadataToken = metadataToken;
      IlOffset = ilOffset;
      Identifier = identifier;
    }

    /// <inheritdoc />
    public override string ToString()
    {
      return $"Token: {MetadataToken}, Offset: {IlOffset}, Name: {Identifier}";

    }
  }
}
