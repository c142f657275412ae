// Stand-in for the vendor platform's CodeCleanupOptionDescriptor: an option of the code cleanup's profiles, by name.
namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  public class CodeCleanupOptionDescriptor<T>
  {
    public CodeCleanupOptionDescriptor(string name) { Name = name; }
    public string Name { get; }
  }
}
