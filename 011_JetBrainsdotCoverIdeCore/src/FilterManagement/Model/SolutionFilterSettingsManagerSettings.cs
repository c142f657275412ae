/*
 * Declares an obsolete settings key with two XML string entries for coverage and attribute
 * filters, and a migration class that points its inherited base at them. The migration passes the
 * key and its two scalar entries to the base class. It also reports that no attributes are
 * excluded.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Upgrade;
using JetBrains.dotCover.Interactive.Core.FilterManagement.Migration;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.FilterManagement.Model
{
	/// <summary>
	/// The key is parented by Missing rather than a live root, and is marked obsolete so that only
	/// migration code reads it.
	/// </summary>
	[SettingsKey(typeof(Missing), "Solution-based coverage and attribute filters' settings")]
	[Obsolete("Just only for migration. Use FilteringSettings.")]
	public class FilterSettingsManagerSettings
	{
		/// <summary>
		/// These static expressions let the schema resolve each entry by its member, so the
		/// migration overrides below and the field names stay in step.
		/// </summary>
		public static Expression<Func<FilterSettingsManagerSettings, string>> CoverageFilter = key => key.CoverageFilterXml;
		[SettingsEntry("", "Coverage filters")]
		public readonly string CoverageFilterXml;

		public static Expression<Func<FilterSettingsManagerSettings, string>> AttributeFilter = key => key.AttributeFilterXml;
		[SettingsEntry("", "Attribute filters")]
		public readonly string AttributeFilterXml;
	}

	[MigrateSettings]
	public class SolutionFilterSettingsManagerMigrateSettings : BaseFilterSettingsManagerMigrateSettings
	{
		/// <summary>
		/// Each override resolves its result from the schema passed in, so it finds the entries
		/// under the same obsolete key.
		/// </summary>
		protected override SettingsKey GetSettingsKey(ISettingsSchema schema)
		{
			return schema.GetKey<FilterSettingsManagerSettings>();
		}

		protected override SettingsScalarEntry GetCoverageFilterEntry(ISettingsSchema schema)
		{
			return schema.GetScalarEntry<FilterSettingsManagerSettings, string>(FilterSettingsManagerSettings.CoverageFilter);
		}

		protected override SettingsScalarEntry GetAttributeFilterEntry(ISettingsSchema schema)
		{
			return schema.GetScalarEntry<FilterSettingsManagerSettings, string>(FilterSettingsManagerSettings.AttributeFilter);
		}

		protected override IEnumerable<string> GetExcludedAttributes()
		{
			// An empty sequence, so the base class gets no attribute names to exclude.
			return EmptyList<string>.Enumerable;
		}
	}
}
