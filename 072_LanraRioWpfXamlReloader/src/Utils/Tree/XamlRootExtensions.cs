using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using JetBrains.Annotations;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils.Tree;

/// <summary>
/// A XAML root is an object built from its own markup file with code behind (x:Class): the XAML
/// compiler makes such classes implement IComponentConnector. It owns the event handlers of the
/// markup and is where a view's reload starts.
/// </summary>
internal static class XamlRootExtensions
{
    public static bool IsXamlRootView(this FrameworkElement element) => element is IComponentConnector;

    /// <summary>
    /// The element itself or its nearest logical or visual ancestor that is a XAML root; null when
    /// there is none.
    /// </summary>
    [CanBeNull]
    public static object? FindClosestXamlRoot(this DependencyObject element)
    {
        for (var current = element; current != null; current = GetParent(current))
        {
            if (current is IComponentConnector)
                return current;
        }

        return null;
    }

    /// <summary>
    /// The topmost ancestor, following logical parents and, where there is none, visual ones.
    /// </summary>
    public static DependencyObject FindRoot(this DependencyObject element)
    {
        var current = element;
        while (GetParent(current) is { } parent)
            current = parent;
        return current;
    }

    [CanBeNull]
    private static DependencyObject? GetParent(DependencyObject element) =>
        LogicalTreeHelper.GetParent(element)
        ?? (element is Visual or Visual3D ? VisualTreeHelper.GetParent(element) : null);
}
