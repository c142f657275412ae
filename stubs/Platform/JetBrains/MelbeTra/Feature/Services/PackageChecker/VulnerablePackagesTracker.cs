// Stand-in for the vendor platform's package checker: follows the packages of every package
// provider and looks each up in the vulnerability data of the solution's enabled package sources
// (NuGet's vulnerability resource; a source without one, such as a folder, knows of none).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.ProjectModel.NuGet.Configs;
using NuGet.Common;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;
using NuGet.Protocol.Model;
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.MelbeTra.Feature.Services.PackageChecker
{
  [SolutionComponent]
  public class VulnerablePackagesTracker : IVulnerablePackagesTracker
  {
    private readonly Lifetime myLifetime;
    private readonly NuGetConfigManager myConfigManager;
    private int myPending;

    public VulnerablePackagesTracker(Lifetime lifetime, NuGetConfigManager configManager, IEnumerable<IPackageCheckerPackagesProvider> providers)
    {
      myLifetime = lifetime;
      myConfigManager = configManager;
      foreach (var provider in providers)
        provider.Packages.AddRemove.Advise(lifetime, args =>
        {
          if (args.Action == AddRemove.Add) Check(args.Value);
          else VulnerablePackages.Set(args.Value, Array.Empty<VulnerabilityReport>());
        });
    }

    public IProperty<bool> InSync { get; } = new Property<bool>("VulnerablePackagesTracker.InSync") { Value = true };
    public VulnerablePackages VulnerablePackages { get; } = new VulnerablePackages();
    public ISimpleSignal Changed { get; } = new SimpleSignal("VulnerablePackagesTracker.Changed");

    private void Check(INugetPackageName package)
    {
      if (!NuGetVersion.TryParse(package.Version, out var version)) return;
      if (Interlocked.Increment(ref myPending) == 1) InSync.Value = false;
      Task.Run(async () =>
      {
        try
        {
          var reports = new List<VulnerabilityReport>();
          using var cache = new SourceCacheContext();
          foreach (var source in myConfigManager.GetEnabledPackageSources())
          {
            var resource = await Repository.Factory.GetCoreV3(source).GetResourceAsync<IVulnerabilityInfoResource>(myLifetime);
            if (resource == null) continue;
            var result = await resource.GetVulnerabilityInfoAsync(cache, NullLogger.Instance, myLifetime);
            foreach (var file in result?.KnownVulnerabilities ?? (IReadOnlyList<IReadOnlyDictionary<string, IReadOnlyList<PackageVulnerabilityInfo>>>)Array.Empty<IReadOnlyDictionary<string, IReadOnlyList<PackageVulnerabilityInfo>>>())
              if (file.TryGetValue(package.Id.ID.ToLowerInvariant(), out var infos))
                reports.AddRange(infos.Where(x => x.Versions.Satisfies(version)).Select(x => new VulnerabilityReport(x.Url, CvssScore(x.Severity), x.Url.Segments.Last())));
          }
          VulnerablePackages.Set(package, reports.ToArray());
          if (reports.Count > 0) Changed.Fire();
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
          JetBrains.Util.Logging.Logger.GetLogger<VulnerablePackagesTracker>().Error(e);
        }
        finally
        {
          if (Interlocked.Decrement(ref myPending) == 0) InSync.Value = true;
        }
      });
    }

    /// <summary>NuGet's severity classes as the least CVSS score of each.</summary>
    private static double CvssScore(PackageVulnerabilitySeverity severity) => severity switch
    {
      PackageVulnerabilitySeverity.Critical => 9,
      PackageVulnerabilitySeverity.High => 7,
      PackageVulnerabilitySeverity.Moderate => 4,
      _ => 0.1
    };
  }
}
