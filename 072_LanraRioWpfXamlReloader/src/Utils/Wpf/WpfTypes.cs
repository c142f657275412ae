/*
 * Precomputed XNames in the WPF presentation namespace, so that parsed XAML elements can be
 * matched by comparing XName values. Hash sets group some of these names for membership tests.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Utils.Wpf;

internal static class WpfTypes
{
    /// <summary>
    /// XName equality compares both namespace and local name, so Style matches &lt;Style&gt; only
    /// when that element's namespace resolves to the presentation namespace; the same local name in
    /// any other namespace does not match.
    /// </summary>
    public static readonly XName Style = WpfNamespaces.WinFx2006 + "Style";
    public static readonly XName Resources = WpfNamespaces.WinFx2006 + "Resources";
    public static readonly XName EventSetter = WpfNamespaces.WinFx2006 + "EventSetter";
    public static readonly XName DataTemplate = WpfNamespaces.WinFx2006 + "DataTemplate";
    public static readonly XName ControlTemplate = WpfNamespaces.WinFx2006 + "ControlTemplate";
    public static readonly XName ItemsPanelTemplate = WpfNamespaces.WinFx2006 + "ItemsPanelTemplate";
    public static readonly XName HierarchicalDataTemplate = WpfNamespaces.WinFx2006 + "HierarchicalDataTemplate";
    public static readonly XName ResourceDictionary = WpfNamespaces.WinFx2006 + "ResourceDictionary";
    public static readonly XName Border = WpfNamespaces.WinFx2006 + "Border";
    public static readonly XName CollectionContainer = WpfNamespaces.WinFx2006 + "CollectionContainer";
    public static readonly XName CompositeCollection = WpfNamespaces.WinFx2006 + "CompositeCollection";
    public static readonly XName Binding = WpfNamespaces.WinFx2006 + "Binding";
    public static readonly XName MultiBinding = WpfNamespaces.WinFx2006 + "MultiBinding";
    public static readonly XName PriorityBinding = WpfNamespaces.WinFx2006 + "PriorityBinding";
    public static readonly XName StaticResourceExtension = WpfNamespaces.WinFx2006 + "StaticResourceExtension";
    public static readonly XName StaticResource = WpfNamespaces.WinFx2006 + "StaticResource";
    public static readonly XName DynamicResource = WpfNamespaces.WinFx2006 + "DynamicResource";

    public static readonly ICollection<XName> AtomicFragmentTypes = new HashSet<XName>
    {
        Style,
        DataTemplate,
        ControlTemplate,
        HierarchicalDataTemplate,
        ItemsPanelTemplate
    };

    public static readonly ICollection<XName> BindingElements = new HashSet<XName>
    {
        Binding,
        MultiBinding,
        PriorityBinding
    };

    /// <summary>
    /// Unlike BindingElements, this set also contains StaticResourceExtension, while StaticResource
    /// and DynamicResource are not in it.
    /// </summary>
    public static readonly ICollection<XName> ResourceDependencyElements = new HashSet<XName>
    {
        StaticResourceExtension,
        Binding,
        MultiBinding,
        PriorityBinding
    };
}
