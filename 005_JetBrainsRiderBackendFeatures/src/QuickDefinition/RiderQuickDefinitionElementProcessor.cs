/*
 * Builds a DocumentPeekResult for quick definition from one of three sources: a text range, a
 * compiled element's navigation area, or a declared element with its declaration. Each Process
 * method asserts its locking and thread rules, returns null as soon as an input is invalid or a
 * needed node is missing, and then calls CreateResult. CreateResult asks the node language's
 * IQuickDefinitionLanguageService for the range to show, and derives from it the start offset with
 * same-line indentation, the end offset, the navigation offset and an icon.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.ExternalSources.QuickDefinition;
using JetBrains.MelbeTra.ExternalSources.MelbeTraIntegration;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.UI.Icons;
using JetBrains.Util;
#pragma warning disable CS0618

namespace JetBrains.Rider.Backend.Features.QuickDefinition
{
  [SolutionComponent]
  internal class RiderQuickDefinitionElementProcessor : IQuickDefinitionElementProcessor<DocumentPeekResult>
  {
    public RiderQuickDefinitionElementProcessor(IShellLocks locks, ProjectModelIcons icons, RunnableProjectFactory projectFactory)
    {
      myLocks = locks;
      myIcons = icons;
      myProjectFactory = projectFactory;
    }
    
    public DocumentPeekResult Process(RangeOccurrence rangeOccurrence)
    {
      myLocks.AssertReadAccessAllowed();
      // This path needs a read lock and must run off the dispatcher thread, whereas the
      // compiled-element overload requires the dispatcher thread.
      Assertion.Assert(!myLocks.Dispatcher.CheckAccess(), $"quick definition of {nameof(RangeOccurrence)} is executed on the primary thread");
      
      if (!rangeOccurrence.IsValid)
        return null;

      var solution = rangeOccurrence.GetSolution();
      if (solution == null) 
        return null;
      
      var documentRange = rangeOccurrence.GetDocumentRange();
      // The declaration is looked up at the start offset of the occurrence's range; none there
      // means no result.
      var declaration = TextControlToPsi.GetDeclaration(solution, documentRange.StartOffset);
      if (declaration == null)
        return null;

      var path = declaration.GetSourceFile().GetLocation();
      // The location label is the declaration's project name, which may be null.
      return CreateResult(path, declaration.GetProject()?.Name, GetName(declaration), declaration);
    }

    public DocumentPeekResult Process(ProjectItemOccurrence projectItemOccurrence)
    {
      // Reaching this overload fails an assertion; null is returned if execution continues.
      Assertion.Fail("{0} should not appears in Rider",nameof(ProjectItemOccurrence)); 
      return null;
    }

    public DocumentPeekResult Process(ICompiledElement compiledElement, IFile psiFile, IPsiSourceFile sourceFile,
      FileSystemPathNavigationPoint navigationPoint, NavigationArea singleNavigationArea)
    {
      myLocks.AssertReadAccessAllowed();
      myLocks.Dispatcher.AssertAccess();

      if (!compiledElement.IsValid() || !psiFile.IsValid() || !sourceFile.IsValid())
        return null;

      // Only the first node of the navigation area is shown.
      var node = singleNavigationArea.NodesToSearchIn.FirstOrDefault();
      if (node == null) 
        return null;

      var path = sourceFile.GetLocation();
      // For compiled elements the location label is the assembly name and the title is the source
      // file name.
      return CreateResult(path, singleNavigationArea.File.AssemblyName, path.Name, node);
    }

    public DocumentPeekResult Process(IDeclaredElement declaredElement, IPsiSourceFile psiSourceFile, IDeclaration declaration, IProjectFile projectFile)
    {
      myLocks.AssertReadAccessAllowed();
      Assertion.Assert(!myLocks.Dispatcher.CheckAccess(), $"peeking {nameof(IDeclaration)} definition is executed on the primary thread");
      
      if (!declaredElement.IsValid() || !declaration.IsValid() || !psiSourceFile.IsValid() || !projectFile.IsValid())
        return null;

      // The path comes from the project file rather than from the PSI source file.
      var path = projectFile.Location;
      return CreateResult(path, declaration.GetProject()?.Name, GetName(declaration), declaration);
    }

    private DocumentPeekResult CreateResult(VirtualFileSystemPath path, [CanBeNull] string presentableLocation, string name, [NotNull] ITreeNode node)
    {
      // Start and navigation offsets come from the first node of the range, the end offset from
      // the last node's document end.
      var presentableRange = GetPresentableTreeRange(node);
      return new DocumentPeekResult(path.FullPath, 
        presentableLocation, 
        name,
        GetStartOffsetWithIndent(presentableRange.First), 
        presentableRange.Last.GetDocumentEndOffset().Offset,
        GetNavigationOffset(presentableRange),
        GetIcon(node));
    }
    
    private static string GetName([NotNull] IDeclaration declaration)
    {
      // A type member is titled by its containing type, e.g. a method declared in Bar gives "Bar";
      // without a containing type the declared name is used.
      if (declaration.DeclaredElement is ITypeMember typeMember)
        return typeMember.GetContainingType()?.ShortName ?? declaration.DeclaredName;
      return declaration.DeclaredName;
    }

    private static int GetStartOffsetWithIndent(ITreeNode treeNode)
    {
      // If the preceding sibling is whitespace that does not end with a newline, the start moves
      // back to it so the line's indentation is included; whitespace ending in a newline leaves
      // the start on the node.
      var node = treeNode.PrevSibling.IsWhitespaceToken() && !treeNode.PrevSibling.GetText().EndsWithNewLine() ? treeNode.PrevSibling : treeNode; 
      return node.GetDocumentStartOffset().Offset;
    }

    // added to get rid off VB node presentable modifier problem
    [NotNull]
    private static ITreeRange GetPresentableTreeRange([NotNull] ITreeNode treeNode)
    {
      var service = LanguageManager.Instance.GetService<IQuickDefinitionLanguageService>(treeNode.Language);
      // When the language service gives no range, the node alone forms the range.
      return service.GetPresentableTreeRange(treeNode) ?? new TreeRange(treeNode);
    }

    private static int GetNavigationOffset([NotNull] ITreeRange treeRange)
    {
      // The caret target is the start of the first node's navigation range, not its document
      // start.
      return treeRange.First.GetNavigationRange().StartOffset.Offset;
    }

    private IconId GetIcon(ITreeNode node)
    {
      var project = node.GetProject();
      // Nodes without a project get the generic assembly icon.
      return project != null ? myProjectFactory.GetProjectIcon(project) : myIcons.AssemblyIcon;
    }

    private readonly IShellLocks myLocks;
    private readonly ProjectModelIcons myIcons;
    private readonly RunnableProjectFactory myProjectFactory;
  }
}
