// Stand-in for the vendor platform's IFileCreationContext: who creates a file from a template (the user, an action).

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates
{
  public interface IFileCreationContext
  {
  }
}
