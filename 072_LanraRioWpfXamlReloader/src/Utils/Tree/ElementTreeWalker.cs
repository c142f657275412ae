using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils.Tree;

/// <summary>
/// Walks live objects the way they hang under each other: the visual children first, then the
/// logical children that the visual tree does not reach below the element (a popup's content,
/// content elements such as runs). Template parts are visual children too, which is why the
/// matcher looks through the ones that have no XAML origin.
/// </summary>
internal static class ElementTreeWalker
{
    /// <summary>
    /// Each visitor result becomes the context for that element's children, as in the XAML tree
    /// walker.
    /// </summary>
    public static void Walk<TContext>(this DependencyObject root, TContext context, Func<DependencyObject, TContext, TContext> visitor)
    {
        var newContext = visitor(root, context);
        foreach (var child in GetChildren(root))
            Walk(child, newContext, visitor);
    }

    public static IReadOnlyList<DependencyObject> GetChildren(DependencyObject root)
    {
        var children = new List<DependencyObject>();
        if (root is Visual or Visual3D)
        {
            var count = VisualTreeHelper.GetChildrenCount(root);
            for (var i = 0; i < count; i++)
                children.Add(VisualTreeHelper.GetChild(root, i));
        }

        foreach (var logicalChild in LogicalTreeHelper.GetChildren(root).OfType<DependencyObject>())
        {
            // A logical child that hangs somewhere below in the visual tree is reached through its
            // visual parents, so adding it here would visit it twice.
            if (!children.Contains(logicalChild) && !IsVisualDescendant(logicalChild, root))
                children.Add(logicalChild);
        }

        return children;
    }

    private static bool IsVisualDescendant(DependencyObject candidate, DependencyObject ancestor) =>
        ancestor is Visual or Visual3D && candidate switch
        {
            Visual visual => visual.IsDescendantOf(ancestor),
            Visual3D visual3D => visual3D.IsDescendantOf(ancestor),
            _ => false
        };
}
