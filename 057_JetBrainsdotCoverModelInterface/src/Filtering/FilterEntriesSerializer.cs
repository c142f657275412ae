/*
 * Stores filter entries in one string: entries are joined by "||", and a disabled entry is
 * prefixed with "#". Serialize drops every '|' from values so no value can produce a separator;
 * ParseOrGetEmpty reverses this, keeping only the text before any single '|' inside an entry.
 * Example: entries (A, enabled) and (B, disabled) give "A||#B", which parses back to the same two
 * entries.
 */
using System.Text;
using JetBrains.Util;

namespace JetBrains.dotCover.Model.Interface.Filtering;

public static class FilterEntriesSerializer
{
    private const string EntrySeparator = "||";
    private const char   ValueSeparator = '|';

    private const string DisabledPrefix = "#";

    public static IReadOnlyList<FilterEntry> ParseOrGetEmpty(string source)
    {
        if (source.IsNullOrEmpty())
            return EmptyArray<FilterEntry>.Instance;

        var entries = new List<FilterEntry>();
        foreach (var entryPart in source.Split([EntrySeparator], StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = entryPart.Split(ValueSeparator);
            if (parts.Length == 0)
                continue;
            
            var enabled = true;
            var value = parts[0];
            // Only one leading # is removed, so "##x" yields a disabled entry with value "#x".
            if (value.StartsWith(DisabledPrefix))
            {
                enabled = false;
                value = value.Substring(DisabledPrefix.Length);
            }
            entries.Add(new FilterEntry(value, enabled));
        }

        return entries;
    }

    public static string Serialize(IReadOnlyList<FilterEntry> source)
    {
        var sb = new StringBuilder();
        foreach (var entry in source)
        {
            if (sb.Length > 0)
                sb.Append(EntrySeparator);

            if (!entry.Enabled)
                sb.Append(DisabledPrefix);

            var value = entry.Value;
            foreach (var c in value)
            {
                if (c != ValueSeparator)
                    sb.Append(c);
            }
        }

        return sb.ToString();
    }
}
