/*
 * Runs only the basic-tree stage as a background interruptible read activity. Work converts the
 * tree model into protocol tree nodes through BasicTreeBuilder, and Finish fires that list on the
 * ready signal. This class adds no cancellation handling of its own, so interruption checks come
 * only from BasicTreeBuilder.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.MelbeTra.Feature.Services.CodeStructure;
using JetBrains.MelbeTra.Psi;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  internal class BasicTreeBackgroundBuilder : InterruptableReadActivity
  {
    [NotNull] private readonly TreeModel myBasicTreeModel;
    [NotNull] private readonly IPsiSourceFile myFile;
    [NotNull] private readonly IconHost myIconHost;
    [NotNull] private readonly Signal<List<TreeNode>> myReady;
    /// <summary>
    /// Stays an empty list unless Build returns, so Finish fires an empty list when the build did
    /// not complete.
    /// </summary>
    [NotNull] private List<TreeNode> myResult = new List<TreeNode>();

    public BasicTreeBackgroundBuilder(Lifetime lifetime, [NotNull] IShellLocks shellLocks,
      [NotNull] IconHost iconHost,
      [NotNull] TreeModel basicTreeModel, [NotNull] IPsiSourceFile file, [NotNull] Signal<List<TreeNode>> ready)
      : base(lifetime, shellLocks)
    {
      myIconHost = iconHost;
      myBasicTreeModel = basicTreeModel;
      myFile = file;
      myReady = ready;
    }

    protected override string ThreadName => "BasicTreeBackgroundBuilder";

    protected override void Start()
    {
    }

    protected override void Work()
    {
      var basicTreeBuilder = new BasicTreeBuilder(myBasicTreeModel, myFile, myIconHost);
      // The returned list starts with the synthetic root at index 0, followed by the converted
      // nodes.
      myResult = basicTreeBuilder.Build();
    }

    protected override void Finish() => myReady.Fire(myResult);
  }
}
