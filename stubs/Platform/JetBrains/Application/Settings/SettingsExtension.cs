// Stand-in for the vendor platform's SettingsExtension: the index of a parent key, under which the
// keys of an indexed child key class stand.
using System;
using System.Collections.Generic;

namespace JetBrains.Application.Settings
{
  public static class SettingsExtension
  {
    public static Dictionary<Type, object> ParentIndex<TParentKey>(this object index) =>
      new Dictionary<Type, object> { { typeof(TParentKey), index } };
  }
}
