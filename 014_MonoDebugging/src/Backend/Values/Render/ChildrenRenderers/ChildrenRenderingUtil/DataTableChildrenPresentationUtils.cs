using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;

namespace Mono.Debugging.Backend.Values.Render.ChildrenRenderers.ChildrenRenderingUtil
{
  /// <summary>Which members of a type the debugger shows as the columns of a table of its values.</summary>
  public static class DataTableChildrenPresentationUtils
  {
    /// <summary>
    /// The fields and the readable, non-indexer properties of the type and its base types, most
    /// derived first, as the options allow them (static, non-public and compiler-generated members)
    /// and leaving out those marked never to be browsed. Members sharing a name with another one
    /// shown are listed in membersThatHideInfo with their declaring type, to tell their columns apart.
    /// </summary>
    [NotNull]
    public static IEnumerable<IMetadataTypeMemberLite> EnumerateMembersForDataTable([NotNull] IMetadataTypeLite type,
      [NotNull] IPresentationOptions options, CancellationToken token,
      out IReadOnlyList<(IMetadataTypeMemberLite Member, IMetadataTypeLite DeclaringType)> membersThatHideInfo)
    {
      var members = new List<IMetadataTypeMemberLite>();
      for (var current = type; current != null; current = current.GetBaseType())
      {
        token.ThrowIfCancellationRequested();
        members.AddRange(current.GetFields().Where(field => IsShown(field, field.IsPublic, options)));
        members.AddRange(current.GetProperties()
          .Where(property => property.Getter is { } getter && getter.Parameters.Length == 0 && IsShown(property, getter.IsPublic, options)));
      }

      membersThatHideInfo = members
        .GroupBy(member => member.Name)
        .Where(group => group.Count() > 1)
        .SelectMany(group => group.Select(member => (member, member.DeclaringType)))
        .ToList();
      return members;
    }

    private static bool IsShown(IMetadataTypeMemberLite member, bool isPublic, IPresentationOptions options) =>
      (options.StaticMembers || !member.IsStatic) &&
      (options.NonPublicMembers || isPublic) &&
      (options.ShowCompilerGeneratedMembers || !DotNetCompilerNamingUtil.IsCompilerGeneratedMemberName(member.Name)) &&
      CustomAttributeInfo.GetKnownAttributes(member).OfType<DebuggerBrowsableAttribute>().All(x => x.State != DebuggerBrowsableState.Never);
  }
}
