/*
 * Keeps the last known Java packages of each project, keyed by archive file path, and reports
 * which packages appeared or disappeared compared with the previous state. The outer map is
 * concurrent per project, and each project's set is replaced as a whole on every Update.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Collections;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin;

public class XamarinSolutionJavaPackages
{
  private readonly ConcurrentDictionary<IProjectMark, XamarinJavaPackages> myMap = new();

  /// <summary>
  /// An unknown project yields an empty list; a known one yields a snapshot of its last packages.
  /// </summary>
  public void Remove(IProjectMark project, out IReadOnlyList<JavaPackageInfo> removedPackages)
  {
    if (myMap.TryRemove(project, out var packages))
      removedPackages = packages.Packages.ToImmutableList();
    else
      removedPackages = EmptyList<JavaPackageInfo>.Instance;
  }

  public void Update(IProjectMark project, IReadOnlyList<JavaPackageInfo> javaPackages,
    out IReadOnlyList<JavaPackageInfo> addedPackages, out IReadOnlyList<JavaPackageInfo> removedPackages)
  {
    // A project seen for the first time starts from an empty set, so all of its packages are
    // reported as added.
    if (!myMap.TryGetValue(project, out var packages))
    {
      packages = new XamarinJavaPackages();
      myMap.TryAdd(project, packages);
    }

    packages.Update(javaPackages, out addedPackages, out removedPackages);
  }

  private class XamarinJavaPackages
  {
    // FilePath -> JavaPackageInfo
    private IDictionary<string, JavaPackageInfo> myJavaPackages;

    public IEnumerable<JavaPackageInfo> Packages =>
      myJavaPackages.Values;

    public XamarinJavaPackages()
    {
      myJavaPackages = ImmutableDictionary<string, JavaPackageInfo>.Empty;
    }

    public void Update(IReadOnlyList<JavaPackageInfo> javaPackages, out IReadOnlyList<JavaPackageInfo> addedPackages,
      out IReadOnlyList<JavaPackageInfo> removedPackages)
    {
      var oldPackages = myJavaPackages;

      var newDictionary = ToDictionary(javaPackages);
      myJavaPackages = newDictionary;

      // Packages are compared by archive path only, so one whose path is unchanged is in neither
      // list. E.g. old {A,B}, new {B,C} gives removed [A] and added [C].
      removedPackages = Except(oldPackages, newDictionary);
      addedPackages = Except(newDictionary, oldPackages);
    }

    private static Dictionary<string, JavaPackageInfo> ToDictionary(IReadOnlyList<JavaPackageInfo> javaPackages)
    {
      var result = new Dictionary<string /*Archive path*/, JavaPackageInfo>(javaPackages.Count);
      foreach (var p in javaPackages)
      {
        var key = p.ArchiveFilePath;
        // If two packages share an archive path, the later one in the list wins.
        result[key] = p;
      }

      return result;
    }

    /// <summary>
    /// Returns the values of dicA whose keys are missing from dicB.
    /// </summary>
    private static List<TV> Except<TK,TV>(IDictionary<TK, TV> dicA, IDictionary<TK,TV> dicB)
    {
      var result = new List<TV>();
      foreach (var (k, v) in dicA)
      {
        if (!dicB.ContainsKey(k))
          result.Add(v);
      }

      return result;
    }
  }
}
