// Stand-in for the vendor platform's FlaggedEnumMemberViewModel: a flag of a code style entry that takes
// any of its enum's flags: its field and name, and whether it is checked.
using System.Reflection;
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public class FlaggedEnumMemberViewModel
  {
    public FlaggedEnumMemberViewModel(FieldInfo field, bool isChecked)
    {
      Field = field;
      IsChecked = new Property<bool>("IsChecked", isChecked);
    }

    public FieldInfo Field { get; }
    public string Name => Field.Name;
    public IProperty<bool> IsChecked { get; }
    public IProperty<bool> IsCheckedChanging { get; } = new Property<bool>("IsCheckedChanging", false);
  }
}
