using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API.Formatting;

namespace Mono.Debugging.Backend.Values.Render.ValuePresenters
{
  /// <summary>
  /// The short presentation of pinned values (shown beside a frame): each value's name with its text, read through
  /// the value's primary role: null, a quoted string (cut after <see cref="MaxStringLength"/> characters when the
  /// options ellipsize strings), a primitive, or an object's type in braces.
  /// </summary>
  public static class PinToTopPresenter<TValue> where TValue : class
  {
    public const int MaxStringLength = 100;

    [NotNull]
    public static IReadOnlyCollection<ValuePresentationPart> ComputePinToTopPresentation([NotNull] IEnumerable<IValueReference<TValue>> references,
      [NotNull] IPresentationOptions options, CancellationToken token, [NotNull] IValueServicesFacade<TValue> valueServices)
    {
      var parts = new List<ValuePresentationPart>();
      foreach (var reference in references)
      {
        token.ThrowIfCancellationRequested();
        parts.Add(new ValuePresentationPart(reference.DefaultName, Present(valueServices.RoleFactory.GetPrimaryRole(reference, options), options)));
      }
      return parts;
    }

    private static string Present(IValueRole role, IPresentationOptions options) => role switch
    {
      INullValueRole => "null",
      IStringValueRole stringRole => Quote(stringRole.GetString(), options.EllipsizeStrings),
      IPrimitiveValueRole primitiveRole => primitiveRole.GetPrimitive() switch
      {
        bool value => value ? "true" : "false",
        char value => "'" + value + "'",
        var value => System.Convert.ToString(value, CultureInfo.InvariantCulture)
      },
      IObjectValueRole objectRole => "{" + objectRole.Type.FormatCSharp(options) + "}",
      _ => "{" + role.ReifiedType.MetadataType.FormatCSharp(options) + "}"
    };

    private static string Quote(string text, bool ellipsize) =>
      "\"" + (ellipsize && text.Length > MaxStringLength ? text.Substring(0, MaxStringLength) + "…" : text) + "\"";
  }
}
