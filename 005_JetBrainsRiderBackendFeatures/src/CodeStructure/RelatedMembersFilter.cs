/*
 * Provides two shared Filter instances under the same identifier that differ only in the boolean
 * flag, one built with true and one with false.
 */
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.CodeStructure;

public static class RelatedMembersFilter
{
    [NotNull]
    public static readonly Filter Active = new("rider.in.related.file.filter", true);
    [NotNull]
    public static readonly Filter Disabled = new("rider.in.related.file.filter", false);
}
