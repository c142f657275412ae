/*
 * Reads an XML block of attribute filters into an AttributeFilterSet. ReadFromXml rejects a null
 * element and hands it to ReadFilters, which walks each AttributeFilter child element, fills
 * absent masks with "*" and builds one AttributeFilter per kept element. Module masks are no
 * longer applied: they are logged and dropped, and a filter whose only narrowing was its module
 * mask is discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.dotCover.Workspace.Contract.Filtering;

namespace JetBrains.dotCover.Interactive.Core.FilterManagement.Migration
{
    internal static class AttributeFilterSetXmlSerializer
    {
        private const string FilterElementName = "AttributeFilter";
        private const string ClassMaskAttributeName = "ClassMask";
        private const string AssemblyOrModuleMaskAttributeName = "AssemblyOrModule";
        private const string IsEnabled = "IsEnabled";

        [NotNull]
        public static AttributeFilterSet ReadFromXml([NotNull] XmlElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            return new AttributeFilterSet(ReadFilters(element));
        }

        private static IEnumerable<AttributeFilter> ReadFilters(XmlNode element)
        {
            var list = new List<AttributeFilter>();

            if (element == null)
                return list;

            // SelectNodes with a bare name matches only direct children of element, so nested
            // AttributeFilter elements are not read.
            var xmlNodeList = element.SelectNodes(FilterElementName);
            if (xmlNodeList == null)
                return list;

            foreach (var node in xmlNodeList)
            {
                var filterElement = node as XmlElement;
                if (filterElement == null)
                    continue;

                var classMask =
                    filterElement.HasAttribute(ClassMaskAttributeName) ? filterElement.GetAttribute(ClassMaskAttributeName) : "*";
                var assemblyOrModuleMask =
                    filterElement.HasAttribute(AssemblyOrModuleMaskAttributeName) ? filterElement.GetAttribute(AssemblyOrModuleMaskAttributeName) : "*";

                // A mask made only of '*', or an empty one, counts as match-all. For example,
                // AssemblyOrModule="MyLib" with no ClassMask gives classMask "*", so the filter is
                // logged and skipped. With ClassMask="Foo" the filter is kept and the module part
                // is ignored.
                if (assemblyOrModuleMask.Any(c => c != '*'))
                {
                    Logger.GetLogger(typeof(AttributeFilterSetXmlSerializer))
                        .Info("Attribute filter's 'module' parameter is obsolete and will be ignored ({0})", assemblyOrModuleMask);

                    if (classMask.All(c => c == '*'))
                        continue;
                }

                // A missing IsEnabled means enabled, and a null from the typed read also falls
                // back to enabled.
                var attributeFilter =
                    new AttributeFilter(classMask, !filterElement.HasAttribute(IsEnabled) || (filterElement.GetAttribute<bool>(IsEnabled) ?? true));

                list.Add(attributeFilter);
            }

            return list;
        }
    }
}
