/*
 * Defines the persisted setting that selects which solution-coverage statistics to show, and the
 * value type that names each choice. The setting stores only an integer id, defaulting to 0.
 * SolutionCoverageStatisticsType wraps such an id and resolves its display name through a static
 * registry. The registry is filled by the static fields' initializers, and lookups check ids
 * against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using JetBrains.Application.Settings;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  [SettingsKey(typeof(Missing), typeof(Strings), nameof(Strings.SolutionCoveragePresentationSettingsDescription),
    KeyNameOverride = "SolutionCoveragePresentation")]
  public class SolutionCoveragePresentationSettings
  {
    /// <summary>
    /// Expression used to address the StatisticsType entry when reading or binding the setting.
    /// </summary>
    public static readonly Expression<Func<SolutionCoveragePresentationSettings, int>>
      StatisticsTypeExpression = settings => settings.StatisticsType;

    /// <summary>
    /// Default 0 is the id of AllTests.
    /// </summary>
    [SettingsEntry(0, typeof(Strings), nameof(Strings.StatisticsTypeSettingDescription),
      EntryNameOverride = nameof(StatisticsType))]
    public readonly int StatisticsType;
  }

  public readonly record struct SolutionCoverageStatisticsType(int Id)
  {
    /// <summary>
    /// Must stay declared before the static type fields: static initializers run in textual order,
    /// and CreateType needs this dictionary to exist.
    /// </summary>
    private static readonly IDictionary<int, string> ourTypeRegistry = new Dictionary<int, string>();

    public static readonly SolutionCoverageStatisticsType AllTests =
      CreateType(0, Strings.SolutionCoverageStatisticsType_AllTests);

    public static readonly SolutionCoverageStatisticsType SelectedSession =
      CreateType(1, Strings.SolutionCoverageStatisticsType_SelectedSession);

    public static readonly SolutionCoverageStatisticsType SelectedTests =
      CreateType(2, Strings.SolutionCoverageStatisticsType_SelectedTests);

    public static readonly SolutionCoverageStatisticsType ContinuousTestingSession =
      CreateType(3, Strings.SolutionCoverageStatisticsType_ContinuousTestingSession);

    /// <summary>
    /// Registers the id and name, then returns the wrapper; reusing an id, for example calling
    /// CreateType(1, ...) twice, throws instead of overwriting.
    /// </summary>
    private static SolutionCoverageStatisticsType CreateType(int id, string presentableName)
    {
      if (!ourTypeRegistry.TryAdd(id, presentableName))
        throw new ApplicationException("Statistics type with the same id already exists");
      return new SolutionCoverageStatisticsType(id);
    }

    public static IEnumerable<SolutionCoverageStatisticsType> AllTypes()
    {
      return ourTypeRegistry.Keys.Select(id => new SolutionCoverageStatisticsType(id));
    }

    /// <summary>
    /// Unlike TryGetTypeById, an unregistered id such as 7 throws rather than returning a value.
    /// </summary>
    public static SolutionCoverageStatisticsType GetTypeById(int id)
    {
      return ourTypeRegistry.ContainsKey(id)
        ? new SolutionCoverageStatisticsType(id)
        : throw new ApplicationException("Statistics type id not found");
    }

    public static bool TryGetTypeById(int id, out SolutionCoverageStatisticsType statisticsType)
    {
      // On failure the out value is the default struct with Id 0, which equals AllTests, so
      // callers must check the return value.
      statisticsType = new SolutionCoverageStatisticsType();
      if (!ourTypeRegistry.ContainsKey(id))
        return false;
      else
        statisticsType = new SolutionCoverageStatisticsType(id);
      return true;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a struct built directly with an unregistered id.
    /// </summary>
    public string PresentableName => ourTypeRegistry[Id];

    /// <summary>
    /// For id 1 this produces "SolutionCoverageStatisticsType { Id = 1, PresentableName = "
    /// followed by that type's name and " }".
    /// </summary>
    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.Append(nameof(SolutionCoverageStatisticsType));
      builder.Append(" { ");
      if (this.PrintMembers(builder))
        builder.Append(' ');
      builder.Append('}');
      return builder.ToString();
    }

    /// <summary>
    /// Always returns true, so ToString always adds the space before the closing brace.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
      builder.Append(nameof(Id));
      builder.Append(" = ");
      builder.Append(Id.ToString());
      builder.Append(", ");
      builder.Append(nameof(PresentableName));
      builder.Append(" = ");
      builder.Append(PresentableName);
      return true;
    }
  }
}
