/*
 * Reads the top-methods list from a top-methods model and returns each item's name pair as a
 * string; the constructor switches the model to follow the call tree first.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Sdk.SnapshotScope;
using JetBrains.DotTrace.Features.TopMethods;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents
{
  public class HotspotsAccess
  {
    private readonly ITopMethodsModel myTopMethodsModel;

    public HotspotsAccess([NotNull] ITopMethodsModel topMethodsModel)
    {
      myTopMethodsModel = topMethodsModel ?? throw new ArgumentNullException(nameof(topMethodsModel));
      myTopMethodsModel.FollowCallTree.Value = true;
    }

    public string[] GetHotspots()
    {
      // The lifetime bounds the one-off sink read and is disposed once the array is built.
      using (var lifetime = new TransientLifetime("GetHotspots"))
        return myTopMethodsModel.MethodsListModel.ToSink(lifetime).Value.Items
          .Select(item => item.NamePair.ToString())
          .ToArray();
    }
  }
}
