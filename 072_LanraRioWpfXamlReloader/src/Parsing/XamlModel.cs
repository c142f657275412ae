/*
 * Walks the index's tree once, parsing each element into a XamlElement stored under its index key;
 * elements below an atomic fragment are only marked, so their whole subtree stays out of the map.
 * Namespace declarations are gathered afterwards, and the root is looked up by its key.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;

using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Parsing;

/* Parsed representation of a XAML document. */
public record XamlModel(XamlElement Root,
    Dictionary<ElementKey, XamlElement> Elements,
    XmlnsDeclaration[] Xmlns) {
    /* Parses full XAML document into model. */
    internal static XamlModel Parse(XamlSourceIndex index) {
        var elements = new Dictionary<ElementKey, XamlElement>();
        var insideAtomic = new HashSet<ElementKey>();

        XamlTreeWalker.Walk(index.Root, ElementKey.Empty, (element, parentKey) => {
            var key = index.GetKey(element);

            // Returning the key makes it the parent key of this element's children, so the mark
            // spreads down the whole subtree.
            if (insideAtomic.Contains(parentKey)) {
                insideAtomic.Add(key);
                return key;
            }

            var model = XamlElement.Parse(element, key, parentKey, index);
            // On a duplicate key the first element is kept.
            elements.TryAdd(key, model);

            if (model.IsAtomicFragment)
                insideAtomic.Add(key);

            return key;
        });

        // Namespace declarations from the whole document, first declaration per prefix.
        var xmlns = index.Root
            .DescendantsAndSelf()
            .SelectMany(e => e.Attributes().Where(a => a.IsNamespaceDeclaration))
            .Select(XmlnsDeclaration.Parse)
            .GroupBy(d => d.Prefix)
            .Select(g => g.First())
            .ToArray();

        return new XamlModel(elements[index.GetKey(index.Root)], elements, xmlns);
    }
}
