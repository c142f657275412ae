/*
 * Pairs a class's full name with its display text and whether it already exists;
 * ScaffoldingDialogData sorts these by display text.
 */
namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs
{
  public class ScaffoldingClassPresentation
  {
    public string FullClassName { get; }

    public string Presentation { get; }

    public bool IsExisting { get; }

    public ScaffoldingClassPresentation(string fullClassName, string presentation, bool isExisting)
    {
      FullClassName = fullClassName;
      Presentation = presentation;
      IsExisting = isExisting;
    }
  }
}
