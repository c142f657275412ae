using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client.Values.Render
{
  /// <summary>How a value's name is shown.</summary>
  public interface IValueKeyPresentation
  {
    [NotNull] string Name { get; }

    ValueOriginKind OriginKind { get; }

    ValueFlags Flags { get; }
  }

  public sealed record ValueKeyPresentation(string Name, ValueOriginKind OriginKind, ValueFlags Flags = ValueFlags.None) : IValueKeyPresentation
  {
    /// <summary>A name shown with the value's type and presentation where the presenter has them.</summary>
    public ValueKeyPresentation(string name, ValueOriginKind originKind, ValueFlags flags, [CanBeNull] IMetadataTypeLite type, [CanBeNull] IValuePresentation value)
      : this(name, originKind, flags)
    {
      Type = type;
      Value = value;
    }

    [CanBeNull] public IMetadataTypeLite Type { get; }

    [CanBeNull] public IValuePresentation Value { get; }
  }

  /// <summary>How a value is shown: its text in parts, its flags and its type.</summary>
  public interface IValuePresentation
  {
    /// <summary>The pieces of text the value is shown as, in order.</summary>
    [NotNull] IReadOnlyList<string> Parts { get; }

    ValueFlags Flags { get; }

    [CanBeNull] IMetadataTypeLite Type { get; }
  }

  /// <summary>Builds the text of a value's presentation piece by piece.</summary>
  public sealed class PresentationBuilder
  {
    private readonly List<string> myParts = new();

    private PresentationBuilder()
    {
    }

    [NotNull] public static PresentationBuilder New() => new();

    /// <summary>Adds plain text.</summary>
    [NotNull]
    public PresentationBuilder Default([NotNull] string text)
    {
      myParts.Add(text);
      return this;
    }

    [NotNull] public IReadOnlyList<string> Parts => myParts;

    public override string ToString() => string.Concat(myParts);
  }

  /// <summary>A value's presentation known up front.</summary>
  public sealed class SimplePresentation : IValuePresentation
  {
    /// <summary>Shows nothing (for a node without a value of its own, as a group).</summary>
    [NotNull] public static readonly SimplePresentation EmptyPresentation = new(new string[0], ValueFlags.None, null);

    private SimplePresentation(IReadOnlyList<string> parts, ValueFlags flags, IMetadataTypeLite type)
    {
      Parts = parts;
      Flags = flags;
      Type = type;
    }

    [NotNull]
    public static SimplePresentation CreateSuccess([NotNull] PresentationBuilder builder, ValueFlags flags, [CanBeNull] IMetadataTypeLite type) =>
      new(builder.Parts, flags, type);

    /// <summary>A value that cannot be read where it stands: the message in its place, with nothing to expand or write.</summary>
    [NotNull]
    public static SimplePresentation CreateUnreachableError([NotNull] string message) =>
      new(new[] { message }, ValueFlags.NoChildren | ValueFlags.ReadOnly, null);

    public IReadOnlyList<string> Parts { get; }

    public ValueFlags Flags { get; }

    public IMetadataTypeLite Type { get; }

    public override string ToString() => string.Concat(Parts);
  }
}
