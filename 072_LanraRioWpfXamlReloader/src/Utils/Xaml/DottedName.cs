/*
 * Splits XAML member names such as Grid.Row into an owner part and a member part, and tests
 * whether a name contains a dot at all.
 */
using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Utils.Xaml;

internal readonly record struct DottedName (string Owner, string Name)
{
    public override string ToString() => Owner + "." + Name;
}

internal static class XamlNameExtensions
{
    public static DottedName? TrySplitDottedName (this XName name)
    {
        return TrySplitDottedName (name.LocalName);
    }

    public static DottedName? TrySplitDottedName (this string name)
    {
        // Splits at the first dot, so "a.b.c" yields Owner "a" and Name "b.c"; a name without a
        // dot gives null.
        var firstDotIndex = name.IndexOf ('.');
        if (firstDotIndex < 0)
            return null;

        return new DottedName (name.Substring (0, firstDotIndex), name.Substring (firstDotIndex + 1));
    }

    public static bool IsDottedName (this XName name)
    {
        return name.LocalName.Contains (".");
    }
}
