/*
 * Answers preview-range requests from the solution's preview model by finding a text range, either
 * for a project file or for a search symbol. The constructor subscribes two entry points. The
 * first is a slice signal: for each slice it starts an interruptible background read over every
 * file entry. The second is an eager async call that computes one range and returns it. Both paths
 * go through CalculateSymbolRange. For a file, the range is that of the first declaration named
 * like the file; symbol entries are handed to GotoHost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Collections.Viewable;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeStructure;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Controllers;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading.Tasks;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Collections;


namespace JetBrains.Rider.Backend.Features.Goto;

[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class RiderSearchEverywherePreviewProvider
{
  private readonly ISolution mySolution;
  private readonly IPsiModules myPSIModules;
  private readonly IShellLocks myLocks;


  public RiderSearchEverywherePreviewProvider(Lifetime lifetime, ISolution solution, IPsiModules psiModules, IShellLocks locks, SolutionModel solutionModel)
  {
    mySolution = solution;
    myPSIModules = psiModules;
    myLocks = locks;
    var previewRangesModel = solutionModel.GetCurrentSolution().GetPreviewRangesModel();
    // The same scheduler is assigned to the slice signal and to the eager call, so both handlers
    // are dispatched through the shell's task scheduler.
    var backgroundScheduler = myLocks.Tasks.Scheduler.AsIScheduler(true);
    previewRangesModel.RequestPreviewsForSlice.Scheduler = backgroundScheduler;
    previewRangesModel.RequestPreviewsForSlice.Advise(lifetime, slice =>
    {
      ShellLifetimes.StartBackgroundInterruptableRead(lifetime, () =>
        {
          CalculateFileDataForSlice(slice);
        });
    });
    previewRangesModel.EagerPreviewRequest.SetAsync(
      (lt, rdDataForPreview) => EagerRequestHandler(lt, rdDataForPreview),
      null,
      backgroundScheduler
    );
  }
    
  private async Task<RdTextRange> EagerRequestHandler(Lifetime lifetime, RdDataForPreview previewData)
  {
    // When no range is found, the eager call returns the empty range (0,0) instead of null, so the
    // caller always receives a value.
    return await ShellLifetimes.StartBackgroundInterruptableRead(lifetime, () =>  CalculateSymbolRange(previewData) ?? new RdTextRange(0,0));
  }
  
  /// <summary>
  /// Only project files qualify. The build action is read for the project's current target
  /// framework and compared with the requested one by exact string equality.
  /// </summary>
  private static bool IsProjectFileMatchingBuildAction(IProjectItem projectItem, IProject project, string buildAction)
  {
    if (projectItem is not IProjectFile projectFile)
      return false;

    var currentTargetFrameworkId = project.GetCurrentTargetFrameworkId();
    var previewBuildAction = projectFile.Properties.GetBuildAction(currentTargetFrameworkId).Value;

    return buildAction == previewBuildAction;
  }

  /// <summary>
  /// Collects declarations in pre-order, parents before their children, and returns the name range
  /// of the first one whose name equals fileName. For example, class Foo in Foo.cs matches. If
  /// nothing matches, it returns (0,0).
  /// </summary>
  private static RdTextRange  GetRdTextRangeOfMatchingElement(CodeStructureRootElement root, string fileName)
  {
    var declarationElements = new List<ICodeStructureDeclarationElement>();
    CollectDeclarationElements(root, declarationElements);

    foreach (var element in declarationElements)
    {
      var declaration = element.Declaration;
      if (declaration != null && declaration.DeclaredName == fileName)
      {
        var treeTextRange = declaration.GetNameRange();
        var start = treeTextRange.StartOffset.Offset;
        var end = treeTextRange.EndOffset.Offset;
        return new RdTextRange(start, end);
      }  
    }
    
    return new RdTextRange(0, 0);
  }

  private static void CollectDeclarationElements(CodeStructureElement parentElement, List<ICodeStructureDeclarationElement> result)
  {
    foreach (var child in parentElement.Children)
    {
      if (child is ICodeStructureDeclarationElement declarationElement)
          result.Add(declarationElement);

      CollectDeclarationElements(child, result);
    }
  }

  private RdTextRange? CalculateSymbolRange(RdDataForPreview previewData)
  {
    if (previewData is RdFileProjectDataForPreview fileData)
    {
      var canonicalProjectContainingFile = fileData.ProjectCanonicalPath; 
      var canonicalPreviewFilePath = fileData.ProjectFileCanonicalPath; 
      var previewBuildAction = fileData.ProjectFileBuildAction; 

      var projectPath = canonicalProjectContainingFile.FromRdSafe();
      // Only an empty converted path stops the lookup here; a null path passes through to the
      // lookups below.
      if (projectPath != null && projectPath.IsEmpty)
        return null;

      var filePath = canonicalPreviewFilePath.FromRdSafe();
      if (filePath != null && filePath.IsEmpty)
        return null;

      // These interruption checks sit between the costly lookups, so a cancelled background read
      // stops early by throwing.
      Interruption.Current.CheckAndThrow();

      var project = mySolution.FindProjectByProjectFilePath(projectPath);
      if(project is null)
        return null;

      // Several items can share one location. The first item whose build action matches the
      // requested one is taken.
      var projectItem = project.FindProjectItemsByLocation(filePath)
        ?.FirstOrDefault(it => IsProjectFileMatchingBuildAction(it, project, previewBuildAction));
      
      if (projectItem is not IProjectFile projectFile)
        return null;

      Interruption.Current.CheckAndThrow();

      // Only the first PSI source file for the project file is examined.
      var psiSourceFile = myPSIModules.GetPsiSourceFilesFor(projectFile).FirstOrDefault();
      if (psiSourceFile is null)
        return null;
      
      var root = CodeStructureProvider.GetCodeStructureRoot(psiSourceFile, CodeStructureOptions.Default);
      if (root is null)
        return null;

      // Matching uses the file name without its extension, so Foo.cs looks for a declaration named
      // Foo.
      return GetRdTextRangeOfMatchingElement(root, filePath.NameWithoutExtension);
    }

    if (previewData is RdSymbolDataForPreview symbolData)
      return mySolution.GetComponent<GotoHost>().GetSearchItemDataRange(symbolData.Key, symbolData.SearchItemData);

    // Any other preview data type yields no range.
    return null;
  }
  
  /// <summary>
  /// Computes the range for each file entry of the slice in array order. An interruption check
  /// throwing inside CalculateSymbolRange ends the loop early.
  /// </summary>
  private void CalculateFileDataForSlice(RdFileProjectDataForPreview[] dataForPreview)
  {
    foreach (var fileData in dataForPreview)
      CalculateSymbolRange(fileData);
  }
}
