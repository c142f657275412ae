/*
 * Structure tree entry with an optional tree node; it can navigate to its target, optionally
 * taking focus.
 */
using JetBrains.Annotations;
using JetBrains.Application.UI.TreeModels;

namespace JetBrains.Rider.Backend.Features.CodeStructure;

internal interface IFileStructureElement
{
  [CanBeNull]
  TreeModelNode Node { get; }

  void Navigate(bool shouldFocus);
}
