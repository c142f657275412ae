/*
 * Maps each element of a XAML source tree to an ElementKey. The map is built top-down, so each key
 * comes from the element's name attribute, its tag name and its parent's key context.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Matching;

internal class XamlSourceIndex(XElement root, Dictionary<XElement, ElementKey> keys)
{
    public XElement Root { get; } = root;

    public ElementKey GetKey(XElement element) => keys[element];

    public static XamlSourceIndex Build(XElement root, ElementKeyResolver keyResolver)
    {
        var keys = new Dictionary<XElement, ElementKey>();
        root.Walk(ElementKeyContext.Root, (element, parentContext) =>
        {
            var nameAttribute = element.GetElementName();
            // Only an unnamed element under an empty parent key uses the root type name, and it
            // falls back to the tag name when there is none.
            var tagName = !parentContext.Key.IsEmpty || !string.IsNullOrEmpty(nameAttribute)
                ? element.Name.LocalName
                : element.GetRootTypeName() ?? element.Name.LocalName;

            var context = keyResolver.Identify(nameAttribute, tagName, parentContext);
            keys[element] = context.Key;
            return context;
        });

        return new XamlSourceIndex(root, keys);
    }
}
