// Stand-in for the vendor platform's IPsiSourceFileProperties: what the code model does with a file.
namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiSourceFileProperties
  {
    bool IsNonUserFile { get; }
    bool ProvidesCodeModel { get; }
    bool ShouldBuildPsi { get; }
  }
}
