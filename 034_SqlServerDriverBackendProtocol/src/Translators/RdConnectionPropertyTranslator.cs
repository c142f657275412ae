/*
 * Turns connection properties into a string map. A null sequence gives the shared empty map,
 * entries that are null or have a null key are skipped, and a repeated key makes ToDictionary
 * throw.
 */
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Translators;

internal static class RdConnectionPropertyTranslator
{
    private static readonly IReadOnlyDictionary<string, string> Empty = new Dictionary<string, string>();

    public static IReadOnlyDictionary<string, string> ToMap(
        this IEnumerable<RdConnectionProperty>? properties
    ) => properties?.Where(x => x?.Key is not null)
        .ToDictionary(x => x.Key!, x => x.Value) ?? Empty;
}
