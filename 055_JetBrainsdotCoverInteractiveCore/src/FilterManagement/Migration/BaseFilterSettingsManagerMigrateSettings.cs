/*
 * Moves coverage and attribute filters, stored as XML strings under an older settings key, into
 * the current filter storage. Subclasses supply the key, the two string entries and the attribute
 * names to leave out. Migrate reads each XML entry and parses it with the XML serializers. When
 * parsing produces a set, its filters are added to the store; the attribute part is skipped when
 * its entry is blank or cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Upgrade;
using JetBrains.dotCover.Interactive.Core.FilterManagement.Model;
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Reflection;

namespace JetBrains.dotCover.Interactive.Core.FilterManagement.Migration
{
    public abstract class BaseFilterSettingsManagerMigrateSettings : IMigrateSettings
    {
        protected abstract SettingsKey GetSettingsKey(ISettingsSchema schema);
        protected abstract SettingsScalarEntry GetCoverageFilterEntry(ISettingsSchema schema);
        protected abstract SettingsScalarEntry GetAttributeFilterEntry(ISettingsSchema schema);
        protected abstract IEnumerable<string> GetExcludedAttributes();

        /// <summary>
        /// Only the key from GetKeysToMigrate is declared for migration; no single entries are.
        /// </summary>
        public IEnumerable<SettingsEntry> GetEntriesToMigrate(ISettingsSchema schema)
        {
            return EmptyList<SettingsEntry>.Enumerable;
        }

        public IEnumerable<SettingsKey> GetKeysToMigrate(ISettingsSchema schema)
        {
            return new[] { GetSettingsKey(schema) };
        }

        public void Migrate(IContextBoundSettingsStoreImplementation store)
        {
            // Coverage filters are migrated on their own, so failing to parse them does not stop
            // the attribute filters below.
            if (TryGetCoverageFiltersForScope(store, out var coverageFilterSet))
            {
                store.AddExcludeFilter(coverageFilterSet.ExcludeFilters);
                store.AddIncludeFilter(coverageFilterSet.IncludeFilters);
            }

            if (!TryGetAttributeFiltersForScope(store, out var attributeFilterSet))
                return;

            var defaultAttributes = GetExcludedAttributes();
            // Attribute filters whose ClassMask exactly equals one of the subclass's excluded
            // attribute names are not copied. The Where is lazy and runs only when it is
            // enumerated.
            var filters = attributeFilterSet.ExcludeFilters.Where(c => !defaultAttributes.Contains(c.ClassMask));
            store.AddAttributeFilter(filters);
        }

        protected bool TryGetCoverageFiltersForScope(IContextBoundSettingsStore settingsStore, out CoverageFilterSet filters)
        {
            filters = null;

            // A blank or whitespace-only entry means nothing was stored, so filters stays null and
            // the method returns false.
            var xml = (string) settingsStore.GetValue(GetCoverageFilterEntry(settingsStore.Schema));
            if (!string.IsNullOrWhiteSpace(xml))
            {
                filters = ParseCoverageFilters(xml);
            }

            return filters != null;
        }

        protected bool TryGetAttributeFiltersForScope(IContextBoundSettingsStore settingsStore, out AttributeFilterSet filters)
        {
            filters = null;

            var xml = (string) settingsStore.GetValue(GetAttributeFilterEntry(settingsStore.Schema));
            if (!string.IsNullOrWhiteSpace(xml))
            {
                filters = ParseAttributeFilters(xml);
            }

            return filters != null;
        }

        private static CoverageFilterSet ParseCoverageFilters(string xml)
        {
            CoverageFilterSet result = null;

            if (!string.IsNullOrEmpty(xml))
                Logger.CatchIgnore(() => result = TypeConverterUtil.FromStringThruXml(xml, CoverageFilterSetXmlSerializer.ReadFromXml));

            return result;
        }

        private static AttributeFilterSet ParseAttributeFilters(string xml)
        {
            AttributeFilterSet result = null;

            if (!string.IsNullOrEmpty(xml))
                Logger.CatchIgnore(() => result = TypeConverterUtil.FromStringThruXml(xml, AttributeFilterSetXmlSerializer.ReadFromXml));

            return result;
        }
    }
}
