/*
 * Reads an XML block of coverage filters into a CoverageFilterSet. ReadFromXml rejects a null
 * element, then reads the IncludeFilters and ExcludeFilters children separately through
 * ReadFilters. ReadFilters turns each Filter element inside them into a CoverageFilter with
 * module, module version, class and function masks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.Util;

namespace JetBrains.dotCover.Interactive.Core.FilterManagement.Migration
{
    internal static class CoverageFilterSetXmlSerializer
    {
        private const string IncludeFiltersElementName = "IncludeFilters";
        private const string ExcludeFiltersElementName = "ExcludeFilters";
        private const string FilterElementName = "Filter";
        private const string ModuleMaskAttributeName = "ModuleMask";
        private const string ModuleVersionMaskAttributeName = "ModuleVersionMask";
        private const string ClassMaskAttributeName = "ClassMask";
        private const string FunctionMaskAttributeName = "FunctionMask";
        private const string IsEnabled = "IsEnabled";

        [NotNull]
        public static CoverageFilterSet ReadFromXml([NotNull] XmlElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            var includeFilters = ReadFilters(element, IncludeFiltersElementName);
            var excludeFilters = ReadFilters(element, ExcludeFiltersElementName);

            return new CoverageFilterSet(includeFilters, excludeFilters);
        }

        private static IEnumerable<CoverageFilter> ReadFilters(XmlElement element, string filtersElementName)
        {
            // Only the first IncludeFilters or ExcludeFilters child is used. If it is absent, the
            // ?. chain yields null and an empty list is returned.
            var xmlNodeList = element.SelectSingleNode(filtersElementName)?.SelectNodes(FilterElementName);
            if (xmlNodeList == null)
                return EmptyList<CoverageFilter>.InstanceList;

            // The sequence is deferred, so the XML is read only when it is enumerated. Any absent
            // mask becomes "*" and a missing IsEnabled means enabled; for example, <Filter
            // ClassMask="A.*"/> gives ("*", "*", "A.*", "*", true).
            return xmlNodeList.OfType<XmlElement>()
                .Select(filterElement =>
                    new CoverageFilter(
                        filterElement.HasAttribute(ModuleMaskAttributeName) ? filterElement.GetAttribute(ModuleMaskAttributeName) : "*",
                        filterElement.HasAttribute(ModuleVersionMaskAttributeName) ? filterElement.GetAttribute(ModuleVersionMaskAttributeName) : "*",
                        filterElement.HasAttribute(ClassMaskAttributeName) ? filterElement.GetAttribute(ClassMaskAttributeName) : "*",
                        filterElement.HasAttribute(FunctionMaskAttributeName) ? filterElement.GetAttribute(FunctionMaskAttributeName) : "*",
                        !filterElement.HasAttribute(IsEnabled) || (filterElement.GetAttribute<bool>(IsEnabled) ?? true)));
        }
    }
}
