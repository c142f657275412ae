// Stand-in for the vendor platform's BooleanCleanupTaskViewModel: a step of a code cleanup profile that is on or off.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  public class BooleanCleanupTaskViewModel : CleanupItemModel
  {
    public BooleanCleanupTaskViewModel(CodeCleanupOptionDescriptor<bool> descriptor, bool value) : base(descriptor.Name, descriptor.LanguageCategory)
    {
      Descriptor = descriptor;
      Value = new Property<bool>("Value", value);
    }

    public CodeCleanupOptionDescriptor Descriptor { get; }
    public CodeCleanupLanguageCategory LanguageType => Descriptor.LanguageCategory;
    public IProperty<bool> Value { get; }
  }
}
