using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.Render.TablePresenters
{
  /// <summary>A column of a table of a collection: its header and the C# name of its values' type.</summary>
  public sealed record ColumnNameType([NotNull] string Name, [NotNull] string Type);

  /// <summary>The cell of a row whose object is null: it has the column's type and nothing to read.</summary>
  public sealed class NullRowStubValue : IValue
  {
    public NullRowStubValue([NotNull] IMetadataTypeLite type) => Type = type;

    [NotNull] public IMetadataTypeLite Type { get; }

    public string SimpleName => string.Empty;

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => throw new InvalidOperationException("The row is null");

    public IValueRole GetPrimaryRoleNoThrow(IValueFetchOptions options) => null;
  }
}
