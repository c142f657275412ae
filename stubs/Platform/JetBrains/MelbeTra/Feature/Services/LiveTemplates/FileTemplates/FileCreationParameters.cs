// Stand-in for the vendor platform's FileCreationParameters: how a file made from a template is added: its extension.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates
{
  public class FileCreationParameters
  {
    public FileCreationParameters(string extension) { Extension = extension; }

    public string Extension { get; }
  }
}
