// Stand-in for the vendor platform's IFileTemplatesSupport: a language's support of file templates.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Support
{
  public interface IFileTemplatesSupport
  {
  }
}
