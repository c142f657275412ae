// Stand-in for the vendor platform's StringCleanupTaskViewModel: a step of a code cleanup profile with a text value.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  public class StringCleanupTaskViewModel : CleanupItemModel
  {
    public StringCleanupTaskViewModel(CodeCleanupOptionDescriptor<string> descriptor, string value) : base(descriptor.Name, descriptor.LanguageCategory)
    {
      Descriptor = descriptor;
      Value = new Property<string>("Value", value);
    }

    public CodeCleanupOptionDescriptor Descriptor { get; }
    public CodeCleanupLanguageCategory LanguageType => Descriptor.LanguageCategory;
    public IProperty<string> Value { get; }
  }
}
