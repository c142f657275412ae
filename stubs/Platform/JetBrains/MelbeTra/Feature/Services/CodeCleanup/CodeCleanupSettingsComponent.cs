// Stand-in for the vendor platform's CodeCleanupSettingsComponent: the profiles of the code cleanup,
// the built-in ones by their kind and new empty ones.
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  [ShellComponent]
  public class CodeCleanupSettingsComponent
  {
    public CodeCleanupProfile GetDefaultProfile(CodeCleanupService.DefaultProfileType type) => new CodeCleanupProfile(type.ToString());
    public CodeCleanupProfile CreateEmptyProfile(string name) => new CodeCleanupProfile(name);
  }
}
