/*
 * Splits prefixed names like local:MyControl at the first colon, and member paths at the last dot.
 */
using System;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils.Xaml;

internal readonly record struct PrefixedName (string Prefix, string Name)
{
    public override string ToString() => Prefix + ":" + Name;
}

internal static class XamlTokenParser
{
    public static PrefixedName? TrySplitPrefixedName (this string name)
    {
        var index = name.IndexOf (':');
        if (index < 0)
            return null;

        return new PrefixedName (name.Substring (0, index), name.Substring (index + 1));
    }

    public static DottedName? TrySplitMemberPath (this string path)
    {
        // The last dot is used, so "a.b.c" gives Owner "a.b" and Name "c", unlike
        // TrySplitDottedName.
        var index = path.LastIndexOf ('.');
        if (index < 0)
            return null;

        return new DottedName (path.Substring (0, index),
            path.Substring (index + 1));
    }
}
