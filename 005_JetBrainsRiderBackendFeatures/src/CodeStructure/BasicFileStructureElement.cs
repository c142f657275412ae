using JetBrains.Annotations;
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.Feature.Services.Navigation;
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

    /// <summary>
    /// Opens the file at the start of the range; the synthetic root, with no file or a range that is
    /// not valid, does nothing.
    /// </summary>
    public void Navigate(bool shouldFocus)
    {
      if (myFile == null || !myFile.IsValid() || !myRange.IsValid)
        return;

      new TextNavigationPoint(myFile, myRange).Navigate(NavigationOptions.FromWindowContext(null, "", shouldFocus));
    }
  }
}
