// Stand-in for the vendor platform's AnnotationNamespaceViewModel: a namespace of code annotations on
// the code annotations page, its icon, and whether the inspections recognize its annotations.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel
{
  public class AnnotationNamespaceViewModel
  {
    public AnnotationNamespaceViewModel(Lifetime lifetime, string name, IconId iconId, bool isEnabled)
    {
      Name = name;
      IconId = iconId;
      IsEnabled = new Property<bool>(lifetime, "IsEnabled", isEnabled);
    }

    public string Name { get; }
    public IconId IconId { get; }
    public IProperty<bool> IsEnabled { get; }
  }
}
