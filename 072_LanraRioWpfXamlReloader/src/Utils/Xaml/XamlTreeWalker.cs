/*
 * Walks an XElement tree depth-first, calling the visitor on each element before its children and
 * passing the context it returns down to them, so siblings all share their parent's context.
 * Property elements are not visited themselves; only a promotable child inside them is walked, and
 * those come before ordinary children.
 */
using System;
using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Utils.Xaml;

internal static class XamlTreeWalker
{
    public static void Walk<TContext> (this XElement root, TContext context, Func<XElement, TContext, TContext> visitor)
    {
        var newContext = visitor (root, context);
        foreach (var child in root.Elements ())
        {
            if (child.Name.IsDottedName())
            {
                var promotableChild = child.TryGetPromotableChild();
                if (promotableChild != null)
                    Walk (promotableChild, newContext, visitor);
            }
        }

        foreach (var child in root.Elements ())
        {
            if (!child.Name.IsDottedName())
                Walk (child, newContext, visitor);
        }
    }
}
