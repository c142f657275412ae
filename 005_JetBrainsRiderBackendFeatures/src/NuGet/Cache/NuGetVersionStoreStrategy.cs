/*
 * Ways a NuGet version can be stored. Unknown is first, so it is the default value.
 */
namespace JetBrains.Rider.Backend.Features.NuGet.Cache;

public enum NuGetVersionStoreStrategy
{
  Unknown,
  Attibute,
  Element
}
