using System.Collections.Generic;
using LanraRio.Resources;

namespace LanraRio;

/// <summary>
/// One reload request as the provider works through it: the file, and the objects other than
/// views (an application, a resource dictionary) that were reloaded for it.
/// </summary>
public class HotReloadRequestContext(ResourceId resourceId)
{
  public ResourceId ResourceId { get; } = resourceId;

  public List<object> ReloadedSpecialObjects { get; } = [];
}
