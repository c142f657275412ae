// Stand-in for the vendor platform's model of the advanced search's dialog: the elements, the options chosen and how the dialog closed.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Features.Navigation.Features.FindUsagesAdvanced
{
  public sealed class AdvancedSearchDialogModel
  {
    public AdvancedSearchDialogModel(ICollection<DeclaredElementInstance> instances) { Instances = instances; }

    public ICollection<DeclaredElementInstance> Instances { get; }
    public IProperty<bool> FindDerived { get; } = new Property<bool>("AdvancedSearchDialogModel.FindDerived", false);
    public IProperty<DialogResult> Result { get; } = new Property<DialogResult>("AdvancedSearchDialogModel.Result", DialogResult.None);
  }
}
