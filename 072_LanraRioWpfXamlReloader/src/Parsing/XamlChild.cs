/*
 * Describes one child of a parsed XAML element: its matching key, the property hosting it when it
 * is written as a dotted property element, and its source XML. The two factories accept disjoint
 * name shapes.
 */
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Parsing;

public record XamlChild(
    ElementKey Key,
    [CanBeNull] string HostedProperty,
    XElement Source
)
{
    [CanBeNull]
    internal static XamlChild? TryParsePromoted(XElement child, XamlSourceIndex index)
    {
        if (child.Name.TrySplitDottedName() is not {} dotted)
            return null;

        var actual = child.TryGetPromotableChild();
        if (actual is null)
            return null;

        // Key comes from the promoted inner element, while Source keeps the dotted wrapper
        // element.
        return new XamlChild(index.GetKey(actual), dotted.Name, child);
    }

    [CanBeNull]
    internal static XamlChild? TryParseRegular(XElement child, XamlSourceIndex index)
    {
        if (child.Name.IsDottedName())
            return null;

        return new XamlChild(index.GetKey(child), null, child);
    }

    /// <summary>
    /// Key and HostedProperty are ignored, so two children with identical serialized XML compare
    /// equal. GetHashCode hashes the same string to stay consistent with this.
    /// </summary>
    public virtual bool Equals(XamlChild? other)
    {
        return other is not null && Source.ToString() == other.Source.ToString();
    }

    public override int GetHashCode()
    {
        return Source.ToString().GetHashCode();
    }
}
