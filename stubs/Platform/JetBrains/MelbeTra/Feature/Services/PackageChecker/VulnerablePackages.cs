// Stand-in for the vendor platform's package checker: each vulnerable package with its reports; a
// viewer sees each entry for as long as it stays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Assemblies.Interfaces;

namespace JetBrains.MelbeTra.Feature.Services.PackageChecker
{
  public sealed class VulnerablePackages : IEnumerable<(INugetPackageName package, VulnerabilityReport[] vulnerabilities)>
  {
    private readonly Dictionary<INugetPackageName, (VulnerabilityReport[] Reports, LifetimeDefinition Definition)> myEntries = new();
    private readonly List<(Lifetime Lifetime, Action<Lifetime, (INugetPackageName package, VulnerabilityReport[] vulnerabilities)> Viewer)> myViewers = new();

    public IReadOnlyCollection<INugetPackageName> Keys { get { lock (myEntries) return myEntries.Keys.ToList(); } }

    public void View(Lifetime lifetime, Action<Lifetime, (INugetPackageName package, VulnerabilityReport[] vulnerabilities)> viewer)
    {
      List<(INugetPackageName, VulnerabilityReport[], LifetimeDefinition)> existing;
      lock (myEntries)
      {
        myViewers.Add((lifetime, viewer));
        existing = myEntries.Select(x => (x.Key, x.Value.Reports, x.Value.Definition)).ToList();
      }
      foreach (var (package, reports, definition) in existing)
        viewer(Lifetime.Intersect(lifetime, definition.Lifetime), (package, reports));
    }

    /// <summary>Sets the reports of a package; none removes it.</summary>
    public void Set(INugetPackageName package, VulnerabilityReport[] reports)
    {
      List<(Lifetime Lifetime, Action<Lifetime, (INugetPackageName, VulnerabilityReport[])> Viewer)> viewers;
      LifetimeDefinition definition = null;
      lock (myEntries)
      {
        if (myEntries.Remove(package, out var old)) old.Definition.Terminate();
        if (reports.Length == 0) return;
        definition = new LifetimeDefinition();
        myEntries[package] = (reports, definition);
        viewers = myViewers.Where(x => x.Lifetime.IsAlive).ToList();
      }
      foreach (var (lifetime, viewer) in viewers)
        viewer(Lifetime.Intersect(lifetime, definition.Lifetime), (package, reports));
    }

    public IEnumerator<(INugetPackageName package, VulnerabilityReport[] vulnerabilities)> GetEnumerator()
    {
      lock (myEntries) return myEntries.Select(x => (x.Key, x.Value.Reports)).ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
