// Stand-in for NuGet's NuGetProject: a project that NuGet installs packages into, with its
// metadata (name, full path, ...) and the packages it has.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NuGet.Packaging;

namespace NuGet.ProjectManagement
{
  public abstract class NuGetProject
  {
    protected NuGetProject(Dictionary<string, object> metadata = null)
    {
      Metadata = metadata ?? new Dictionary<string, object>();
    }

    public Dictionary<string, object> Metadata { get; }

    public T GetMetadata<T>(string key) => TryGetMetadata(key, out T value) ? value : throw new KeyNotFoundException($"The project has no {key}");

    public bool TryGetMetadata<T>(string key, out T value)
    {
      if (Metadata.TryGetValue(key, out var found) && found is T typed)
      {
        value = typed;
        return true;
      }
      value = default;
      return false;
    }

    public abstract Task<IEnumerable<PackageReference>> GetInstalledPackagesAsync(CancellationToken token);
  }
}
