/*
 * Helpers for name- and path-driven refactoring tools. A caller's path is resolved to a project
 * source file, and a symbol name is resolved to a declared element inside that file's PSI tree.
 * Affected files and reference counts for that element are gathered, and edits run inside a
 * transaction whose default action is rollback. ConflictCollectingHost records any refactoring
 * conflicts it is given. Paths shown to callers are made relative to the solution directory where
 * possible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Mcp;

internal static class McpHostUtil
{
    /// <summary>
    /// Relative or unparsable paths are combined with the solution directory, so "src/A.cs" becomes
    /// &lt;solution dir&gt;/src/A.cs. On success, error is an empty string rather than null. On
    /// failure, the message says whether the file is missing on disk or is not part of any project.
    /// </summary>
    public static IPsiSourceFile? ResolveSourceFile(ISolution solution, string filePath, out string? error)
    {
        error = "";
        var path = VirtualFileSystemPath.TryParse(filePath, InteractionContext.SolutionContext);
        if (path.IsEmpty || !path.IsAbsolute)
            path = solution.SolutionDirectory.Combine(filePath);

        if (!path.ExistsFile)
        {
            error = "File not found on disk: " + path.FullPath;
            return null;
        }

        // One location can map to several project items; the first one that yields a source file
        // is used.
        IPsiSourceFile? found = solution.FindProjectItemsByLocation(path).OfType<IProjectFile>()
            .Select(pf => pf.ToSourceFile()).FirstOrDefault(sf => sf is not null);
        if (found is not null) return found;

        error = "File exists on disk but is not part of any project in the solution, so it cannot be analyzed or refactored: " +
                path.FullPath + ". If the project lists sources explicitly (<Compile Include=\"...\">), add the file to the project first.";
        return null;
    }

    /// <summary>
    /// Uses the kind-prefixed full nested name with parameter types, so overloads produce different
    /// strings.
    /// </summary>
    public static string Present(IDeclaredElement element) =>
        DeclaredElementPresenter.Format(element.PresentationLanguage,
            DeclaredElementPresenter.KIND_FULL_NESTED_NAME_PRESENTER.WithShowParameterTypes(true), element).Text;

    /// <summary>
    /// A path under the solution directory becomes relative with forward slashes, so
    /// C:\Sln\src\A.cs under C:\Sln gives src/A.cs. Other paths, or any path when the solution
    /// directory is empty, keep their full form.
    /// </summary>
    internal static string PresentPath(ISolution solution, VirtualFileSystemPath path)
    {
        var solutionDir = solution.SolutionDirectory;
        if (!solutionDir.IsEmpty && solutionDir.IsPrefixOf(path))
            return path.TryMakeRelativeTo(solutionDir).FullPath.Replace('\\', '/');
        return path.FullPath;
    }

    /// <summary>
    /// Strings that do not parse as absolute paths are returned unchanged.
    /// </summary>
    internal static string PresentPath(ISolution solution, string path)
    {
        var parsed = VirtualFileSystemPath.TryParse(path, InteractionContext.SolutionContext);
        return !parsed.IsEmpty && parsed.IsAbsolute ? PresentPath(solution, parsed) : path;
    }

    /// <summary>
    /// Because the set ignores duplicates, a file with several declarations of the element is added
    /// once. Declarations without a source file are skipped.
    /// </summary>
    public static void AddDeclarationFiles(ISolution solution, IDeclaredElement element, ISet<string> files)
    {
        foreach (var declaration in element.GetDeclarations())
        {
            var sourceFile = declaration.GetSourceFile();
            if (sourceFile is not null)
                files.Add(PresentPath(solution, sourceFile.GetLocation()));
        }
    }

    /// <summary>
    /// Files are counted as distinct locations across references and declarations, while every
    /// reference is counted. A file holding three references therefore adds one to the file count
    /// and three to the reference count. The list is sorted ordinally so output order is stable.
    /// </summary>
    internal static (RdRefactoringAffects Affects, List<string> Files) CollectAffects(
        ISolution solution, IDeclaredElement element)
    {
        var references = solution.GetPsiServices().ParallelFinder.FindAllReferences(element);
        var paths = new HashSet<VirtualFileSystemPath>();
        foreach (var reference in references)
        {
            var sourceFile = reference.GetTreeNode().GetSourceFile();
            if (sourceFile is not null) paths.Add(sourceFile.GetLocation());
        }
        foreach (var declaration in element.GetDeclarations())
        {
            var sourceFile = declaration.GetSourceFile();
            if (sourceFile is not null) paths.Add(sourceFile.GetLocation());
        }

        var files = paths.Select(path => PresentPath(solution, path)).OrderBy(f => f, StringComparer.Ordinal).ToList();
        return (new RdRefactoringAffects(paths.Count, references.Length), files);
    }

    public static void RunWithRollback(ISolution solution, IPsiFiles psiFiles, string commandName, Action action)
    {
        // If action throws, the cookie is still disposed, but CommitAllDocuments is not reached.
        using (solution.CreateTransactionCookie(DefaultAction.Rollback, commandName, NullProgressIndicator.Create()))
        {
            action();
        }
        psiFiles.CommitAllDocuments();
    }

    public static ITypeDeclaration? FindTypeDeclaration(IFile file, string typeName)
    {
        // Only the text after the last dot is matched, so "Ns.Outer.Inner" finds the first type
        // named Inner in document order, whatever its namespace or nesting.
        string shortName = typeName.Contains('.') ? typeName[(typeName.LastIndexOf('.') + 1)..] : typeName;
        ITypeDeclaration? result = null;
        file.ProcessDescendants(new RecursiveElementProcessor(node =>
        {
            if (result is not null) return;
            if (node is ITypeDeclaration d && d.DeclaredName == shortName) result = d;
        }));
        return result;
    }

    public static IDeclaredElement? ResolveSymbol(IFile file, string symbolName)
    {
        int lastDot = symbolName.LastIndexOf('.');
        // For a dotless name, a matching type wins. Otherwise the first type member with that name
        // is used, and failing that the first other declaration that is not a local variable or
        // parameter. Only a member stops the walk, so a member later in the file beats an earlier
        // non-member.
        if (lastDot < 0)
        {
            var type = FindTypeDeclaration(file, symbolName);
            if (type is not null) return type.DeclaredElement;

            IDeclaredElement? anyMember = null, topLevel = null;
            file.ProcessDescendants(new RecursiveElementProcessor(node =>
            {
                if (anyMember is not null) return;
                if (node is not IDeclaration declaration || declaration.DeclaredName != symbolName) return;
                var element = declaration.DeclaredElement;
                if (element is ITypeMember) anyMember = element;
                else if (topLevel is null && element is not null and not ILocalVariable and not IParameter) topLevel = element;
            }));
            return anyMember ?? topLevel;
        }

        // "Outer.Inner.Run" splits at the last dot into type "Outer.Inner", matched by its short
        // name Inner, and member "Run".
        var typeName = symbolName[..lastDot];
        var memberName = symbolName[(lastDot + 1)..];
        var typeDecl = FindTypeDeclaration(file, typeName);
        if (typeDecl is null) return null;

        IDeclaredElement? member = null;
        typeDecl.ProcessDescendants(new RecursiveElementProcessor(node =>
        {
            if (member is not null) return;
            // The type declaration is skipped so a member sharing the type's name is not confused
            // with the type itself.
            if (node is not IDeclaration declaration || ReferenceEquals(declaration, typeDecl) || declaration.DeclaredName != memberName) return;
            // The containing-type check rejects same-named members declared in nested types.
            if (declaration.DeclaredElement is ITypeMember m && Equals(m.ContainingType, typeDecl.DeclaredElement))
                member = declaration.DeclaredElement;
        }));
        return member;
    }

    /// <summary>
    /// Shows nothing, fails initialization and offers no next page. It is returned whenever
    /// conflicts were collected.
    /// </summary>
    internal sealed class AbortPage : IRefactoringPage
    {
        public IProperty<bool> ContinueEnabled { get; } = new Property<bool>("ContinueEnabled");
        public string Description => string.Empty;
        public string Title => string.Empty;
        public bool DoNotShow => true;
        public IRefactoringPage? Commit(IProgressIndicator pi) => null;
        public bool Initialize(IProgressIndicator pi) => false;
        public bool RefreshContents(IProgressIndicator pi) => true;
    }

    internal sealed class ConflictCollectingHost(ISolution solution) : SimpleWorkflowHost
    {
        /// <summary>
        /// Entries accumulate across every CreateConflictsPage call and are never cleared.
        /// </summary>
        public readonly List<RdRefactoringConflict> Conflicts = [];

        public override IRefactoringPage? CreateConflictsPage(
            WorkflowExecuter executer, IEnumerable<IConflict> conflicts)
        {
            foreach (var conflict in conflicts)
            {
                string? file = null;
                string? type = null;
                if (conflict is Conflict problem)
                {
                    // The file is taken from the first range occurrence; conflicts without one
                    // keep a null file.
                    var range = problem.GetOccurrences(solution).OfType<RangeOccurrence>().FirstOrDefault();
                    var location = range?.SourceFile.GetLocation();
                    if (location is not null && !location.IsEmpty)
                        file = PresentPath(solution, location);
                    type = problem.Type.ToString().ToLowerInvariant();
                }
                // The lower-cased conflict type is used when known; otherwise the lower-cased
                // severity is used.
                Conflicts.Add(new RdRefactoringConflict(type ?? conflict.Severity.ToString().ToLowerInvariant(),
                    conflict.Description, file));
            }
            // Returns null when no conflicts have been recorded, including from earlier calls.
            return Conflicts.Count > 0 ? new AbortPage() : null;
        }
    }

}
