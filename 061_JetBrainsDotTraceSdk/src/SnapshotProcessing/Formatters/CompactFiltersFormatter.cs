/*
 * Renders filter state as a pipe-separated text listing. Callers build the immutable
 * RadioGroupData/RadioItemData and EnumGroupData/EnumItemData holders and pass them to Format.
 * Format writes the units line, then an ACTIVE summary naming each radio group's active filter,
 * then one RADIO block per radio group and one ENUM block per enum group, in the order given.
 * Radio rows carry available/active columns. Enum rows carry a selected column, or the whole enum
 * group is reported as unavailable or timed out.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing.Formatters
{
    public static class CompactFiltersFormatter
    {
        /// <summary>
        /// Immutable holder for one radio group: its name, the CliFlag text printed after the name
        /// in the RADIO header, the name shown in the ACTIVE line, and its items.
        /// </summary>
        public sealed class RadioGroupData
        {
            public readonly string Name;
            public readonly string CliFlag;
            public readonly string ActiveFilterName;
            public readonly IReadOnlyList<RadioItemData> Items;

            public RadioGroupData(string name, string cliFlag, string activeFilterName,
                IReadOnlyList<RadioItemData> items)
            {
                Name = name;
                CliFlag = cliFlag;
                ActiveFilterName = activeFilterName;
                Items = items;
            }
        }

        /// <summary>
        /// One radio row. When IsTimeout is set, Payload, IsAvailable and IsActive are not printed,
        /// and the row shows payload 0 and "timeout" instead.
        /// </summary>
        public sealed class RadioItemData
        {
            public readonly string Name;
            public readonly long Payload;
            public readonly bool IsAvailable;
            public readonly bool IsActive;
            public readonly bool IsTimeout;

            public RadioItemData(string name, long payload, bool IsAvailable, bool IsActive, bool IsTimeout = false)
            {
                Name = name;
                Payload = payload;
                this.IsAvailable = IsAvailable;
                this.IsActive = IsActive;
                this.IsTimeout = IsTimeout;
            }
        }

        /// <summary>
        /// One enum group. IsUnavailable is checked before IsTimeout, and either flag replaces the
        /// item rows, so Items may stay null in those cases.
        /// </summary>
        public sealed class EnumGroupData
        {
            public readonly string Name;
            public readonly string CliFlag;
            public readonly IReadOnlyList<EnumItemData> Items;
            public readonly bool IsUnavailable;
            public readonly bool IsTimeout;

            public EnumGroupData(string name, string cliFlag, IReadOnlyList<EnumItemData> items = null,
                bool isUnavailable = false, bool isTimeout = false)
            {
                Name = name;
                CliFlag = cliFlag;
                Items = items;
                IsUnavailable = isUnavailable;
                IsTimeout = isTimeout;
            }
        }

        /// <summary>
        /// One enum row; IsSelected adds a trailing * to its line.
        /// </summary>
        public sealed class EnumItemData
        {
            public readonly string Name;
            public readonly long Payload;
            public readonly bool IsSelected;

            public EnumItemData(string name, long payload, bool isSelected)
            {
                Name = name;
                Payload = payload;
                IsSelected = isSelected;
            }
        }

        /// <summary>
        /// units is written verbatim. Both lists are iterated, so they must be non-null; empty
        /// lists just leave out their blocks.
        /// </summary>
        public static string Format(string units, IReadOnlyList<RadioGroupData> radioGroups,
            IReadOnlyList<EnumGroupData> enumGroups)
        {
            var sb = new StringBuilder();

            sb.Append("UNITS ").AppendLine(units);

            sb.Append("ACTIVE ");
            // Example: groups A (active x) and B (active y) give "ACTIVE A=x|B=y"; with no radio
            // groups the line is just "ACTIVE ".
            for (int i = 0; i < radioGroups.Count; i++)
            {
                if (i > 0)
                    sb.Append('|');
                sb.Append(radioGroups[i].Name).Append('=').Append(radioGroups[i].ActiveFilterName);
            }

            sb.AppendLine();

            foreach (var g in radioGroups)
            {
                sb.AppendLine();
                sb.Append("RADIO ").Append(g.Name).Append(' ').AppendLine(g.CliFlag);
                sb.AppendLine("#name|payload|available|active");

                foreach (var item in g.Items)
                {
                    // Timed-out items skip the normal columns; the trailing empty field keeps the
                    // row at four columns.
                    if (item.IsTimeout)
                    {
                        sb.Append(item.Name).AppendLine("|0|timeout|");
                        continue;
                    }

                    sb.Append(item.Name).Append('|');
                    sb.Append(item.Payload.ToString(CultureInfo.InvariantCulture)).Append('|');
                    sb.Append(item.IsAvailable ? "yes" : "no").Append('|');
                    // The active column is * or empty, e.g. "Foo|42|yes|*" versus "Bar|0|no|".
                    if (item.IsActive)
                        sb.Append('*');
                    sb.AppendLine();
                }
            }

            foreach (var g in enumGroups)
            {
                sb.AppendLine();
                sb.Append("ENUM ").Append(g.Name).Append(' ').AppendLine(g.CliFlag);

                // Unavailable takes precedence over timeout: a group flagged both ways prints only
                // #unavailable.
                if (g.IsUnavailable)
                {
                    sb.AppendLine("#unavailable");
                    continue;
                }

                if (g.IsTimeout)
                {
                    sb.AppendLine("#timeout");
                    continue;
                }

                sb.AppendLine("#name|payload|selected");
                // A null Items list leaves just the column header row.
                if (g.Items != null)
                    foreach (var item in g.Items)
                    {
                        sb.Append(item.Name).Append('|');
                        sb.Append(item.Payload.ToString(CultureInfo.InvariantCulture)).Append('|');
                        if (item.IsSelected)
                            sb.Append('*');
                        sb.AppendLine();
                    }
            }

            // Unlike the other formatters here, the trailing newline is kept.
            return sb.ToString();
        }
    }
}
