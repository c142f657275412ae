/*
 * Exception types for failures reading project metadata, getting a NuGet resource for a source,
 * resolving package sources or projects, cancelled selections and solution state. The Selected
 * types derive from their general counterparts, so a catch of PackageSourceException or
 * ProjectException also catches them.
 */
using NuGet.Common;
using NuGet.Configuration;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;

[Serializable]
public class NuGetProjectMetadataException : Exception
{
  public NuGetProjectMetadataException(string metadataKey) :
    base($"Failed to get '{metadataKey}' metadata for the NuGet project.")
  {
  }
}

[Serializable]
public class NuGetResourceException : Exception
{
  /// <summary>
  /// The message reads source.Name, so a null source throws while the exception is being built.
  /// </summary>
  public NuGetResourceException(PackageSource source) :
    base($"Failed to get the NuGet resource for the following source: '{source.Name}'")
  {
  }
}

[Serializable]
public class PackageSourceException : Exception
{
  public PackageSourceException(string message) : base(message)
  {
  }
}

[Serializable]
public class SelectedPackageSourceException : PackageSourceException
{
  public SelectedPackageSourceException(string message) : base(message)
  {
  }
}

[Serializable]
public class ProjectException : Exception
{
  public ProjectException(string message) : base(message)
  {
  }
}

[Serializable]
public class SelectedProjectException : ProjectException
{
  public SelectedProjectException(string message) : base(message)
  {
  }
}

[Serializable]
public class SelectionCancelledException : Exception
{
  public SelectionCancelledException() : base()
  {
  }
}

/// <summary>
/// Derives from InvalidOperationException, so handlers for that type also receive it.
/// </summary>
public class SolutionException : InvalidOperationException
{
  public SolutionException(string message) : base(message)
  {
  }
}
