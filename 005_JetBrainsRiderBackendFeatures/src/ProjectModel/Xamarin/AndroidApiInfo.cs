/*
 * Holds a fixed table of Android API levels, each paired with a release name and a platform
 * version, together with lookups into that table. Callers can search by numeric level, by level
 * text, or by target framework version, and the set overload gathers the matches for several
 * frameworks into one set. Instances compare by value, so they work as set members and dictionary
 * keys. The same file adds a project-view presenter extension that marks Xamarin Android projects
 * as needing the Android plugin.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Frameworks;
using JetBrains.Application;
using JetBrains.ProjectModel;
using System.Collections.Generic;
using System.Linq;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  public class AndroidApiInfo : System.IEquatable<AndroidApiInfo>
  {
    [CanBeNull]
    [Pure]
    [PublicAPI]
    public static AndroidApiInfo FindByApiLevel(int apiLevel)
    {
      // API levels in the table are unique, so at most one entry can match. A missing level gives
      // a result that callers must treat as possibly null.
      return List.SingleItem(info => info.ApiLevel == apiLevel);
    }

    [CanBeNull]
    [Pure]
    [PublicAPI]
    public static AndroidApiInfo FindByApiLevel([CanBeNull] string apiLevelValue)
    {
      // Null or non-numeric text returns null without a lookup. For example, "33" parses to 33 and
      // resolves to the Android 13 entry.
      if (apiLevelValue == null || !int.TryParse(apiLevelValue, out var apiLevel))
        return null;
      return FindByApiLevel(apiLevel);
    }

    [CanBeNull]
    [Pure]
    [PublicAPI]
    public static AndroidApiInfo FindByTargetFrameworkId([NotNull] TargetFrameworkId targetFrameworkId)
    {
      // The framework version is normalized before matching. Some table entries share a version
      // (4.4 for levels 19 and 20, 4.0 for 14 and 15, 2.3 for 9 and 10), so this predicate can
      // match more than one entry, and the result then depends on how SingleItem treats several
      // matches.
      var version = targetFrameworkId.Version.ToVersionWithNoZeroesForBuildAndRevision();
      return List.SingleItem(info => info.Version.Equals(version));
    }

    [NotNull]
    [Pure]
    [PublicAPI]
    public static ISet<AndroidApiInfo> FindByTargetFrameworkId([NotNull] IEnumerable<TargetFrameworkId> targetFrameworkIds)
    {
      // Frameworks with no matching entry are skipped, and duplicate matches collapse through the
      // value equality below. An empty input gives an empty set.
      var result = new HashSet<AndroidApiInfo>();
      foreach (var targetFrameworkId in targetFrameworkIds)
      {
        var apiInfo = FindByTargetFrameworkId(targetFrameworkId);
        if (apiInfo != null)
          result.Add(apiInfo);
      }
      return result;
    }

    /// <summary>
    /// Ordered from the highest API level to the lowest, with each level listed once.
    /// </summary>
    public static readonly AndroidApiInfo[] List =
      new[]
      {
        new AndroidApiInfo(33, "Android 13", new System.Version(13, 0)),
        new AndroidApiInfo(32, "Android 12L", new System.Version(12, 1)),
        new AndroidApiInfo(31, "Android 12", new System.Version(12, 0)),
        new AndroidApiInfo(30, "Android 11", new System.Version(11, 0)),
        new AndroidApiInfo(29, "Android 10", new System.Version(10, 0)),
        new AndroidApiInfo(28, "Pie", new System.Version(9, 0)),
        new AndroidApiInfo(27, "Oreo", new System.Version(8, 1)),
        new AndroidApiInfo(26, "Oreo", new System.Version(8, 0)),
        new AndroidApiInfo(25, "Nougat", new System.Version(7, 1)),
        new AndroidApiInfo(24, "Nougat", new System.Version(7, 0)),
        new AndroidApiInfo(23, "Marshmallow", new System.Version(6, 0)),
        new AndroidApiInfo(22, "Lollipop", new System.Version(5, 1)),
        new AndroidApiInfo(21, "Lollipop", new System.Version(5, 0)),
        new AndroidApiInfo(20, "Kitkat Watch", new System.Version(4, 4)),
        new AndroidApiInfo(19, "Kitkat", new System.Version(4, 4)),
        new AndroidApiInfo(18, "Jelly Bean", new System.Version(4, 3)),
        new AndroidApiInfo(17, "Jelly Bean", new System.Version(4, 2)),
        new AndroidApiInfo(16, "Jelly Bean", new System.Version(4, 1)),
        new AndroidApiInfo(15, "Ice Cream Sandwich", new System.Version(4, 0)),
        new AndroidApiInfo(14, "Ice Cream Sandwich", new System.Version(4, 0)),
        new AndroidApiInfo(13, "Honeycomb", new System.Version(3, 2)),
        new AndroidApiInfo(12, "Honeycomb", new System.Version(3, 1)),
        new AndroidApiInfo(11, "Honeycomb", new System.Version(3, 0)),
        new AndroidApiInfo(10, "Gingerbread", new System.Version(2, 3)),
        new AndroidApiInfo(9, "Gingerbread", new System.Version(2, 3)),
        new AndroidApiInfo(8, "Froyo", new System.Version(2, 2)),
        new AndroidApiInfo(7, "Eclair", new System.Version(2, 1)),
        new AndroidApiInfo(6, "Eclair", new System.Version(2, 0, 1)),
        new AndroidApiInfo(5, "Eclair", new System.Version(2, 0)),
        new AndroidApiInfo(4, "Donut", new System.Version(1, 6)),
        new AndroidApiInfo(3, "Cupcake", new System.Version(1, 5)),
        new AndroidApiInfo(2, "Base", new System.Version(1, 1)),
        new AndroidApiInfo(1, "Base", new System.Version(1, 0))
      };

    public int ApiLevel { get; }

    [NotNull]
    public string ApiName { get; }

    [NotNull]
    public System.Version Version { get; }

    [NotNull]
    public string ProjectFileVersion => "v" + Version.ToStringWithNoZerosForBuildAndRevision();

    [NotNull]
    public string Presentation =>
      $"{Version} ({ApiName} - API {ApiLevel})".NON_LOCALIZABLE();


    public AndroidApiInfo(int apiLevel, string apiName, System.Version version)
    {
      ApiLevel = apiLevel;
      ApiName = apiName;
      Version = version;
    }

    /// <summary>
    /// Two instances are equal only when the level, the name and the version all match.
    /// </summary>
    public bool Equals(AndroidApiInfo other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return ApiLevel == other.ApiLevel && ApiName.Equals(other.ApiName) && Version.Equals(other.Version);
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      // Requires the exact runtime type, so an instance of a derived type never equals a base
      // instance through this overload.
      if (obj.GetType() != GetType())
        return false;
      return Equals((AndroidApiInfo) obj);
    }

    public override int GetHashCode()
    {
      // The three fields are mixed with the usual multiply-by-397-and-XOR scheme. Unchecked
      // arithmetic lets the multiplication wrap on overflow instead of throwing.
      unchecked
      {
        var hashCode = ApiLevel;
        hashCode = (hashCode * 397) ^ ApiName.GetHashCode();
        hashCode = (hashCode * 397) ^ Version.GetHashCode();
        return hashCode;
      }
    }

    public override string ToString()
    {
      return Presentation;
    }
  }

  [ShellComponent]
  public class AndroidPresenterExtension : ProjectModelViewPresenterExtension
  {
    /// <summary>
    /// Adds the "RequiredAndroidPlugin" flag when any of the project's target frameworks is Xamarin
    /// Android. Otherwise the decision goes to the base class, including when the project is null.
    /// </summary>
    public override bool TryAddUserData(IProjectMark projectMark, IProject project, out string name, out string value)
    {
      if (project != null && project.TargetFrameworkIds.Any(x => x.IsXamarinAndroid))
      {
        name = "RequiredAndroidPlugin";
        value = "true";
        return true;
      }
      return base.TryAddUserData(projectMark, project, out name, out value);
    }
  }
}
