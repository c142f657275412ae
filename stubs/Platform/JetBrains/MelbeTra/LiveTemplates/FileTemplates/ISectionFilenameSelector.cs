// Stand-in for the vendor platform's ISectionFilenameSelector: picks the name of a file that a section of a template makes.

namespace JetBrains.MelbeTra.LiveTemplates.FileTemplates
{
  public interface ISectionFilenameSelector
  {
  }
}
