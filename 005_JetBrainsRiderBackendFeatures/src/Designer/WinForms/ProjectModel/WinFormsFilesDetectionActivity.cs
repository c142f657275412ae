/*
 * Finds C# classes that derive from the WinForms Form or UserControl classes or from
 * System.ComponentModel.Component, looking only in projects that reference System.Windows.Forms,
 * and records their source files in shared storage, tagging each file with its kind. Work runs as
 * an interruptable read activity and fills three type sets through an inheritor search. Finish
 * then maps those sets to project files, compares them with the storage sets, and refreshes the
 * project view for every file that was added or removed. The type sets live as long as this
 * instance and are cleared at the start of each Work run. Answers about project references are
 * cached for the same span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host.ExternalApi;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Util;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.Util;
using JetBrains.Util.DataStructures;

namespace JetBrains.Rider.Backend.Features.Designer.WinForms.ProjectModel
{
  public class WinFormsFilesDetectionActivity : InterruptableReadActivity
  {
    /// <summary>
    /// Full name of the attribute that IsCorrectDesignerAttribute reads to leave out components
    /// marked as code-only.
    /// </summary>
    [NotNull] private static readonly ClrTypeName ourDesignerAttributeName =
        new ClrTypeName("System.ComponentModel.DesignerCategoryAttribute");
    private const string SystemWindowsForms = "System.Windows.Forms";

    private readonly Lifetime myLifetime;
    [NotNull] private readonly ProjectModelViewHost myProjectModelViewHost;
    [NotNull] private readonly WinFormsComponentStorage myStorage;
    [NotNull] private readonly Action myOnInterrupt;
    [NotNull] private readonly Action myOnWinFormsElementFound;

    [NotNull] private readonly IPsiServices myPsiServices;
    [NotNull] private readonly HashSet<ITypeElement> myFormSet = new HashSet<ITypeElement>();
    [NotNull] private readonly HashSet<ITypeElement> myUserControlSet = new HashSet<ITypeElement>();
    [NotNull] private readonly HashSet<ITypeElement> myCustomComponentSet = new HashSet<ITypeElement>();
    /// <summary>
    /// Caches, for each project, whether it references System.Windows.Forms. Nothing clears it, so
    /// each answer holds for the life of this activity.
    /// </summary>
    [NotNull] private readonly Dictionary<IProject, bool> myProjectWinFormsInfo;

    internal WinFormsFilesDetectionActivity(
      Lifetime lifetime, 
      [NotNull] ISolution solution, 
      [NotNull] ProjectModelViewHost projectModelViewHost,
      [NotNull] WinFormsComponentStorage storage,
      [NotNull] IShellLocks shellLocks, 
      [NotNull] Action onInterrupt, 
      [NotNull] Action onWinFormsElementFound) 
      : base(lifetime, shellLocks)
    {
      myLifetime = lifetime;
      myProjectModelViewHost = projectModelViewHost;
      myStorage = storage;
      myOnInterrupt = onInterrupt;
      myOnWinFormsElementFound = onWinFormsElementFound;
      myPsiServices = solution.GetPsiServices();
      myProjectWinFormsInfo = new Dictionary<IProject, bool>();
    }
    
    protected override string ThreadName => "WinFormsFilesDetectionActivity";

    protected override void Start()
    {
    }

    protected override void Work()
    {
      // The sets are cleared so that types found by an earlier run do not carry over into this
      // Finish.
      myFormSet.Clear();
      myUserControlSet.Clear();
      myCustomComponentSet.Clear();
      
      var collector = new FindResultConsumer<ITypeElement>(result =>
      {
        // The filter accepts only non-static, non-private C# classes from a valid project module
        // whose project references WinForms. Any other result is returned as null and dropped.
        if (!(result is FindResultDeclaredElement declaredElement) || !(declaredElement.DeclaredElement.PresentationLanguage is CSharpLanguage))
          return null;
          
        if (declaredElement.DeclaredElement is IClass element && element.Module is IProjectPsiModule module && module.IsValid() && 
          HasWinFormsReference(module.Project) && !element.IsStaticClass() && element.GetAccessRights() != AccessRights.PRIVATE)
          return element;

        return null;
      }, element =>
      {
        Interruption.Current.CheckAndThrow();
        // The first of the three base names met while walking the superclasses decides the set,
        // and the walk stops there. A type whose walk reaches Component before Form or UserControl
        // is handled as a component. Such a component is added only if its designer attribute
        // allows it, and it is not added to any other set.
        foreach (var clrName in element.GetAllSuperClasses().Select(type => type.GetClrName().FullName))
        {
          switch (clrName)
          {
            case "System.Windows.Forms.Form":
              myFormSet.Add(element);
              return FindExecution.Continue;
            case "System.Windows.Forms.UserControl":
              myUserControlSet.Add(element);
              return FindExecution.Continue;
            case "System.ComponentModel.Component":
              if (IsCorrectDesignerAttribute(element))
                myCustomComponentSet.Add(element);
              return FindExecution.Continue;
          }
        }
        return FindExecution.Continue;
      });
      
      // The search starts from every type named System.ComponentModel.Component in the full
      // library scope. Since Form and UserControl derive from Component, one inheritor search per
      // match covers all three kinds.
      var scope = myPsiServices.Symbols.GetSymbolScope(LibrarySymbolScope.FULL, false);
      foreach (var typeElement in scope.GetTypeElementsByCLRName("System.ComponentModel.Component"))
      {
        // Checks for interruption between searches, as the consumer does for each result, so a
        // cancelled run stops early.
        Interruption.Current.CheckAndThrow();
        myPsiServices.Finder.FindInheritors(typeElement, collector, NullProgressIndicator.Create());
      }
    }
    
    private bool HasWinFormsReference([NotNull] IProject project)
    {
      if (myProjectWinFormsInfo.TryGetValue(project, out var checkedResult))
        return checkedResult;

      // Matches only an exact reference name for the current target framework. The result is
      // stored even when it is false.
      var hasWinFormsReference = project.GetAssemblyReferences(project.GetCurrentTargetFrameworkId()).Any(reference => reference.Name.Equals(SystemWindowsForms));
      myProjectWinFormsInfo[project] = hasWinFormsReference;

      return hasWinFormsReference;
    }
    
    protected override void Finish()
    {      
      var anyElementFound = false;
      
      var newFormsFiles = GetCorrespondingValidFiles(myFormSet);
      var newUserControlFiles = GetCorrespondingValidFiles(myUserControlSet);
      var newCustomComponentFiles = GetCorrespondingValidFiles(myCustomComponentSet);

      // Set when any new set is non-empty, even if it equals what storage already holds.
      if (!newFormsFiles.IsEmpty() || !newUserControlFiles.IsEmpty() || !newCustomComponentFiles.IsEmpty())
        anyElementFound = true;
      
      UpdateComponentsCache(myStorage.FormsFiles, newFormsFiles, WinFormsFilesTracker.WindowsFormsType.Form);
      UpdateComponentsCache(myStorage.UserControlFiles, newUserControlFiles, WinFormsFilesTracker.WindowsFormsType.UserControl);
      UpdateComponentsCache(myStorage.CustomControlFiles, newCustomComponentFiles, WinFormsFilesTracker.WindowsFormsType.CustomComponent);
      
      if (anyElementFound)
        myOnWinFormsElementFound();
    }

    private static bool IsCorrectDesignerAttribute([NotNull] IAttributesSet typeElement)
    {
      // Only attributes declared on the type itself are read. With no attribute the type counts as
      // designable.
      var attributeInstance = typeElement.GetAttributeInstances(ourDesignerAttributeName, AttributesSource.Self).FirstOrDefault();
      
      if (attributeInstance == null)
        return true;

      // A first positional argument of "Code" excludes the type. A missing argument or constant
      // yields null here, which counts as designable.
      return attributeInstance.PositionParameter(0)?.ConstantValue?.AsString() != "Code";
    }
    
    private static HashSet<IProjectFile> GetCorrespondingValidFiles(IEnumerable<ITypeElement> elements)
    {
      var targetFiles = new HashSet<IProjectFile>();
      foreach (var typeElement in elements)
      {
        // Source files with no project file map to null. They are filtered out only in the
        // multi-file branch.
        var files = typeElement.GetSourceFiles().Select(file => file.ToProjectFile()).ToList();
        // A partial type spread over several files, such as Form1.cs with a dependent
        // Form1.Designer.cs, resolves to the file that owns a dependent ".designer.cs", compared
        // case-insensitively. If no file qualifies, the type is skipped. A type with a single file
        // resolves to that file.
        var withDesignerFiles = files.Count > 1
          ? files.FirstOrDefault(file => file != null && file.GetDependentFiles().Any(dependentFile => dependentFile.Name.ToLower().EndsWith(".designer.cs")))
          : files.FirstOrDefault();
        if (withDesignerFiles != null)
          targetFiles.Add(withDesignerFiles);
      }

      return targetFiles;
    }
    
    private void UpdateComponentsCache(
      HashSet<IProjectFile> oldCache, HashSet<IProjectFile> newCache, 
      WinFormsFilesTracker.WindowsFormsType type)
    {
      // Invalid files are dropped before the diff, so they never receive PutData or a view update.
      oldCache.RemoveWhere(it => !it.IsValid());      
      
      var deletedFiles = oldCache.Except(newCache).ToIList();
      var addedFiles = newCache.Except(oldCache).ToIList();
      
      oldCache.RemoveRange(deletedFiles);
      // Added entries are registered with this activity's lifetime.
      oldCache.AddRange(myLifetime, addedFiles);
      
      foreach (var file in deletedFiles)
      {
        // Removed files get the None kind, so the view stops showing them as a designer item.
        file.PutData(WinFormsExtensions.WindowsFormsTypeKey, WinFormsFilesTracker.WindowsFormsType.None.ToString());
        myProjectModelViewHost.UpdateItem(file);
      }
      
      foreach (var file in addedFiles)
      {
        file.PutData(WinFormsExtensions.WindowsFormsTypeKey, type.ToString());
        myProjectModelViewHost.UpdateItem(file);
      }
    }
  }
}
