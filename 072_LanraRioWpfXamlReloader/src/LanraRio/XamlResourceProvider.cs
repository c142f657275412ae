using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using LanraRio.Resources;

namespace LanraRio;

/// <summary>
/// The agent's memory of markup files: the content each had at build time, the latest content the
/// IDE sent, and the live objects built from each. Objects are held weakly, so a closed window is
/// not kept alive; any thread may use it.
/// </summary>
public class XamlResourceProvider
{
  private readonly ConcurrentDictionary<ResourceId, string> myOriginalContent = new();
  private readonly ConcurrentDictionary<ResourceId, string> myContent = new();
  private readonly ConcurrentDictionary<ResourceId, List<WeakReference<object>>> myTrackedObjects = new();

  public void SetOriginalContent(ResourceId id, string content) => myOriginalContent[id] = content;

  public bool TryGetOriginalContent(ResourceId id, out string? content) => myOriginalContent.TryGetValue(id, out content);

  public void SetResourceContent(ResourceId id, string content) => myContent[id] = content;

  /// <summary>
  /// The latest content the IDE sent for the file; false before the first edit.
  /// </summary>
  public bool TryGetResourceContent(ResourceId id, out string content) => myContent.TryGetValue(id, out content);

  /// <summary>
  /// Tracking an object twice keeps one entry; entries of collected objects are dropped here.
  /// </summary>
  public void TrackObject(ResourceId id, object obj)
  {
    var references = myTrackedObjects.GetOrAdd(id, _ => []);
    lock (references)
    {
      references.RemoveAll(r => !r.TryGetTarget(out _));
      if (!references.Any(r => r.TryGetTarget(out var tracked) && ReferenceEquals(tracked, obj)))
        references.Add(new WeakReference<object>(obj));
    }
  }

  public bool TryGetTrackedObjects(ResourceId id, out IReadOnlyCollection<object> objects)
  {
    var alive = new List<object>();
    if (myTrackedObjects.TryGetValue(id, out var references))
    {
      lock (references)
      {
        foreach (var reference in references)
        {
          if (reference.TryGetTarget(out var obj))
            alive.Add(obj);
        }
      }
    }

    objects = alive;
    return alive.Count > 0;
  }
}
