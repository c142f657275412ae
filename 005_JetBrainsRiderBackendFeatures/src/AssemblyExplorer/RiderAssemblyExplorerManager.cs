/*
 * Supplies the Rider-specific pieces of the assembly explorer. The manager always reports itself
 * active and passes node navigation on through a signal rather than navigating itself. The
 * settings class fixes UseNewTree to false, and two style classes give explorer and tree browser
 * text named styles. Open creates the explorer and subscribes to the descriptor's UpdateRequested
 * event for the manager's lifetime; each request then calls Update on the opened descriptor's
 * model.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.GroupingEvents;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Progress;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Application.changes;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Comparers;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Persistence;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.SearchProviders;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AssemblyExplorer
{
  [SolutionComponent]
  public class RiderAssemblyExplorerManager : AssemblyExplorerManagerBase
  {
    public RiderAssemblyExplorerManager(Lifetime lifetime,
      ISolution solution,
      IShellLocks shellLocks,
      IPsiFiles psiFiles,
      IPsiModules psiModules,
      IPsiCachesState psiCachesState,
      AssemblyExplorerPersistence assemblyExplorerPersistence,
      ExplorerModelManager explorerModelManager,
      ChangeManager changeManager,
      AsyncCommitService commitService,
      UITaskExecutor uiTaskExecutor,
      ISettingsStore settingsStore,
      IActionManager actionManager,
      IAssemblyExplorerComparerProvider assemblyExplorerComparerProvider,
      PersistentModelManager persistentModelManager,
      SolutionFeaturePartsContainer parts,
      ElementSearchCache elementSearchCache,
      AssemblyExplorerDescriptorSettings assemblyExplorerDescriptorSettings,
      [NotNull] IGroupingEventFactory groupingEventFactory)
      : base(lifetime, solution, shellLocks, psiFiles, psiModules, psiCachesState,
        assemblyExplorerPersistence, explorerModelManager, changeManager, commitService,
        uiTaskExecutor, settingsStore, actionManager, assemblyExplorerComparerProvider,
        persistentModelManager, parts, elementSearchCache, assemblyExplorerDescriptorSettings, groupingEventFactory)
    {
      // The signal is tied to the component lifetime and named from the class and property, giving
      // RiderAssemblyExplorerManager.Navigate.
      Navigate = new Signal<Pair<TreeModelNode, bool>>(lifetime, $"{nameof(RiderAssemblyExplorerManager)}.{nameof(Navigate)}");
    }
    
    public Signal<Pair<TreeModelNode, bool>> Navigate { get; }
    
    public override bool IsActive => true;

    public override void Open()
    {
      // The cast expects the base to return an AssemblyExplorerDescriptor; any other descriptor
      // type throws InvalidCastException here.
      var descriptor = (AssemblyExplorerDescriptor) EnsureAssemblyExplorerDescriptor(myLifetime);

      myOpened = new AssemblyExplorer(descriptor);
      // AddBracket subscribes now and unsubscribes when myLifetime ends, so the handler is
      // detached together with the manager.
      myLifetime.AddBracket(() => descriptor.UpdateRequested += UpdateRequestedHandler,
        () => descriptor.UpdateRequested -= UpdateRequestedHandler);
    }

    /// <summary>
    /// Does nothing when no explorer is opened or its descriptor is another type; otherwise it
    /// calls Update on the descriptor's model.
    /// </summary>
    private void UpdateRequestedHandler(object sender, EventArgs eventArgs)
    {
      (Opened?.Descriptor as AssemblyExplorerDescriptor)?.Model.Update();
    }

    /// <summary>
    /// Only fires the signal with the node and focus flag. Whatever subscribes to Navigate performs
    /// the actual navigation.
    /// </summary>
    public override void NavigateToTreeModelNode(TreeModelNode node, bool transferFocus)
    {
      Navigate.Fire(Pair.Of(node, transferFocus));
    }
  }
  
  [SolutionComponent]
  public class RiderAssemblyExplorerSettings : AssemblyExplorerDescriptorSettings
  {
    public RiderAssemblyExplorerSettings(Lifetime lifetime, ISettingsStore settingsStore, ISolution solution)
      : base(lifetime, settingsStore, solution)
    {
    }

    /// <summary>
    /// Always false, overriding the base value whatever settings are stored.
    /// </summary>
    public override bool UseNewTree
    {
      get { return false; }
    }
  }
  
  [ShellComponent]
  public class RiderAssemblyExplorerStyles : AssemblyExplorerStyles
  {
    /// <summary>
    /// Each style is identified by its name string. InfoTextStyle here and AdditionalInfoTextStyle
    /// in RiderTreeModelBrowserStyles share the same name.
    /// </summary>
    public override TextStyle InfoTextStyle { get; protected set; } = new TextStyle("Assembly Explorer Additional Information");
    
    public override TextStyle UsageTextStyle { get; protected set; } = new TextStyle("Assembly Explorer Metadata Usage");
    
    public override TextStyle EmphasizedTextStyle { get; protected set; } = new TextStyle("Assembly Explorer Metadata Emphasized");
    
    public override TextStyle BaseInheritorsTextStyle { get; protected set; } = new TextStyle("Assembly Explorer Base/Inheritors");

    /// <summary>
    /// Unlike the settable styles above, this getter builds a new TextStyle on every read.
    /// </summary>
    public override TextStyle MetadataTokenTextStyle
    {
      get { return new TextStyle("Assembly Explorer Metadata Token"); }
    }

    public RiderAssemblyExplorerStyles(Lifetime lifetime, JetBrains.Application.UI.Components.Theming.IColorThemeManager colorThemeManager)
      : base(lifetime, colorThemeManager, false)
    {
    }
  }
  
  [ShellComponent]
  public class RiderTreeModelBrowserStyles : JetBrains.MelbeTra.Feature.Services.Tree.TreeModelBrowserStyles
  {
    /// <summary>
    /// These two styles are created once per instance, while SetStyleForInternalOrPrivateNode
    /// builds a new style for each item it is given.
    /// </summary>
    public override TextStyle TypeTextStyle { get; protected set; } = new TextStyle("Assembly Explorer Type Element");

    public override TextStyle AdditionalInfoTextStyle { get; protected set; } = new TextStyle("Assembly Explorer Additional Information");

    public RiderTreeModelBrowserStyles(Lifetime lifetime, JetBrains.Application.UI.Components.Theming.ITheming theming)
      : base(lifetime, theming, false)
    {
    }

    public override void SetStyleForInternalOrPrivateNode(Application.UI.Controls.Utils.IPresentableItem item)
    {
      item.RichText.SetStyle(new TextStyle("Assembly Explorer Internal/Private"));
    }
  }
}
