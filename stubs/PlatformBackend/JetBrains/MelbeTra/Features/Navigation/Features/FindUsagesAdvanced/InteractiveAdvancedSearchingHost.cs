// Stand-in for the vendor platform's InteractiveAdvancedSearchingHost: asks the user, in a dialog,
// what an advanced search of usages looks for.
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Help;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Presentation;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model.UIAutomation;
using System.Collections.Generic;
using System.Linq;
using System;

namespace JetBrains.MelbeTra.Features.Navigation.Features.FindUsagesAdvanced
{
  public class InteractiveAdvancedSearchingHost
  {
    public InteractiveAdvancedSearchingHost(ISettingsStore settingsStore, IIconHost iconHost, OccurrenceStyles occurrenceStyles, Lazy<HelpSystem> helpSystem) { }

    /// <summary>
    /// Shows no dialog and always gives null in this stub, unlike the platform's host, which asks
    /// the user and returns the search chosen.
    /// </summary>
    public virtual AdvancedSearchingInfo ExecuteWithDialog(IDataContext dataContext, ICollection<DeclaredElementInstance> instances) => null;

    protected AdvancedSearchDialogModel CreateDialogModel(IDataContext dataContext, ICollection<DeclaredElementInstance> instances, Lifetime lifetime) =>
      new AdvancedSearchDialogModel(instances);

    /// <summary>The dialog: the names of the elements searched for.</summary>
    protected BeControl GetAdvancedSearchPropertiesDialog(ref Lifetime lifetime, AdvancedSearchDialogModel model) =>
      BeControls.GetEmptyGrid().AddElements(model.Instances.Select(instance => instance.Element.ShortName.GetBeLabel()).ToArray());

    protected AdvancedSearchingInfo CreateAdvancedSearchingInfo(AdvancedSearchDialogModel model) => new AdvancedSearchingInfo(model.Instances, model.FindDerived.Value);
  }
}
