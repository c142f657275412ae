// Stand-in for the vendor platform's CleanupItemModel: a step, or a group of steps, of a code cleanup profile's view model.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  public abstract class CleanupItemModel
  {
    protected CleanupItemModel(string name, CodeCleanupLanguageCategory language)
    {
      Name = name;
      Language = language;
    }

    public string Name { get; }
    public CodeCleanupLanguageCategory Language { get; }
  }
}
