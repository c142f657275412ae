/*
 * Merges NuGet search results from several sources into a single ranked list, with one entry per
 * package id. Aggregate flattens the per-source lists, drops nulls and exact id-and-version
 * duplicates, then groups versions by id ignoring case. Each group becomes a
 * PackageAggregationData holding the newest version's metadata, the summed download count and the
 * matcher score. GetSuperPopularDownloadsThreshold reads those totals to pick a download cutoff.
 * When the matcher does not demand a fixed order, that cutoff and the id prefixes set the
 * popularity and boring flags. The list is then sorted through CompareTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NuGet.Protocol.Core.Types;
using JetBrains.ProjectModel.NuGet.Common;

namespace JetBrains.Rider.PMC.Plugin.NuGet
{
  public static class SearchResultsAggregator
  {
    public static IEnumerable<IPackageSearchMetadata> Aggregate(IReadOnlyList<IPackageSearchMetadata>[] searchResults, string searchTerm)
    {
      // The matcher's score is read in CreatePackageAggregationData, so the search term drives
      // both ranking and the FixedOrder switch.
      var matcher = new NuGetPackageMatcher.NuGetClassicMatcher(searchTerm);

      var packages = searchResults
        .SelectMany(sourceList => sourceList)
        .Where(package => package != null)
        .Distinct(p => p.Identity)
        .GroupBy(p => p.Identity.Id, StringComparer.OrdinalIgnoreCase)
        .Select(g => CreatePackageAggregationData(g, matcher))
        .ToList();

      long superPopularDownloadsThreshold = GetSuperPopularDownloadsThreshold(packages);

      // With FixedOrder, both flags stay false, so the sort falls through to score, downloads and
      // id.
      if (!matcher.FixedOrder)
      {
        foreach (var package in packages)
        {
          package.IsSuperPopular = package.TotalDownloads >= superPopularDownloadsThreshold;
          package.IsBoring = package.Metadata.Identity.Id.StartsWith("Microsoft.", StringComparison.OrdinalIgnoreCase) ||
                             package.Metadata.Identity.Id.StartsWith("System.", StringComparison.OrdinalIgnoreCase) ||
                             package.Metadata.Identity.Id.StartsWith("runtime.", StringComparison.OrdinalIgnoreCase) ||
                             package.Metadata.Identity.Id.StartsWith("NETStandard.", StringComparison.OrdinalIgnoreCase);
        }
      }

      packages.Sort();

      return packages
        .Select(p => p.Metadata);
    }

    private class PackageAggregationData : IComparable<PackageAggregationData>
    {
      public IPackageSearchMetadata Metadata;
      public long TotalDownloads;
      public int Score;
      public bool IsSuperPopular;
      public bool IsBoring;

      /// <summary>
      /// Orders super-popular packages first, then higher score, then non-boring, then more
      /// downloads, then ordinal id.
      /// </summary>
      public int CompareTo(PackageAggregationData other)
      {
        if (this == other)
          return 0;

        if (IsSuperPopular && !other.IsSuperPopular)
          return -1;

        if (!IsSuperPopular && other.IsSuperPopular)
          return +1;

        if (Score != other.Score)
          return -(Score - other.Score);

        if (IsBoring && !other.IsBoring)
          return +1;

        if (!IsBoring && other.IsBoring)
          return -1;

        if (TotalDownloads != other.TotalDownloads)
          return -Math.Sign(TotalDownloads - other.TotalDownloads);

        return string.CompareOrdinal(Metadata.Identity.Id, other.Metadata.Identity.Id);
      }
    }

    private static PackageAggregationData CreatePackageAggregationData(IGrouping<string, IPackageSearchMetadata> packageGroup, NuGetPackageMatcher matcher)
    {
      // The highest version supplies the metadata shown for the whole group.
      var latest = packageGroup
        .OrderByDescending(p => p.Identity.Version)
        .First();

      // A null DownloadCount counts as zero.
      long totalDownloads = packageGroup.Select(p => p.DownloadCount ?? 0).Sum();

      return new PackageAggregationData
      {
        Metadata = latest,
        TotalDownloads = totalDownloads,
        Score = matcher.Matches(packageGroup.Key) ? matcher.CurrentScore : 0
      };
    }

    private static long GetSuperPopularDownloadsThreshold(List<PackageAggregationData> packages)
    {
      // Logs make gaps compare as ratios, so the gap from 1,000 to 10,000 equals the gap from
      // 10,000 to 100,000.
      var logs = packages.Select(p => p.TotalDownloads).Where(d => d > 0).Select(d => Math.Log(d)).ToList();

      // With five or fewer packages that have downloads, the threshold is 1, so every package with
      // any downloads counts as super popular.
      if (logs.Count <= 5)
        return 1;

      logs.Sort();

      double maxDelta = 0;
      int gapIndex = 0;
      // Scans only the 15 largest values, looking for the widest jump between neighbours.
      for (int i = Math.Max(0, logs.Count - 15); i < logs.Count - 1; i++)
      {
        double delta = logs[i + 1] - logs[i];
        if (delta > maxDelta)
        {
          maxDelta = delta;
          gapIndex = i;
        }
      }

      // Returns the value just above the widest jump, minus one. For 200, 300 and 90,000, that
      // value is 90,000. The minus one keeps that package at or above the cutoff even if Exp
      // rounds slightly low.
      return (long)Math.Exp(logs[gapIndex + 1]) - 1;
    }
  }
}
