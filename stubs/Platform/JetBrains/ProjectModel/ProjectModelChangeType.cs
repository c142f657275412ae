// Stand-in for the vendor platform's ProjectModelChangeType: what happened to an element of the
// project model.
using System;

namespace JetBrains.ProjectModel
{
  [Flags]
  public enum ProjectModelChangeType
  {
    NONE = 0,
    ADDED = 1,
    REMOVED = 2,
    MOVED_IN = 4,
    MOVED_OUT = 8,
    PROPERTIES = 16,
    EXTERNAL_CHANGE = 32,
    TARGET_FRAMEWORK = 64
  }
}
