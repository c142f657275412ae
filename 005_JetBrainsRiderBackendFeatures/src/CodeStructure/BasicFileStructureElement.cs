using JetBrains.Annotations;
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  /// <summary>
  /// Pairs an outline node with its source range; the synthetic root passes null for the file and
  /// node and an invalid range.
  /// </summary>
  internal class BasicFileStructureElement : IFileStructureElement
  {
    [CanBeNull] private readonly IPsiSourceFile myFile;
    private readonly TextRange myRange;

    public BasicFileStructureElement([CanBeNull] IPsiSourceFile file, TextRange range, [CanBeNull] TreeModelNode node)
    {
      myFile = file;
      myRange = range;
      Node = node;
    }

    public TreeModelNode Node { get; }
  }
}
