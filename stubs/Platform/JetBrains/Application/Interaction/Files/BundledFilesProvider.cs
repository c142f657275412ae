// Stand-in for the vendor platform's BundledFilesProvider: the files that ship with the product,
// such as its worker programs (a host: the workers are the IDE's, not here).
namespace JetBrains.Application.Interaction.Files
{
  [ShellComponent]
  public class BundledFilesProvider
  {
  }
}
