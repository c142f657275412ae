/*
 * Answers two protocol requests. Each locates a C# method and lists every method or property
 * reference inside it that resolves acceptably, with a type-qualified name, the declaring file's
 * path and whether that file is in an opened project. The constructor binds both handlers. Each
 * handler finds the source file by path, sets a resolve context, picks a method declaration and
 * hands it to CollectResolvedCalls. One handler finds the method by offset in the real file. The
 * other splices generated code into the document text, parses it into a sandbox tied to the real
 * file, and finds the method by name. Every lookup failure logs a warning and returns an empty
 * list.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using System.Threading.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Text;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Evaluation
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(ILanguageCSharpZone))]
  public class CSharpEvalHost : IStartupActivity
  {
    /// <summary>
    /// Used both to map request paths to project files and to shorten declaring-file paths relative
    /// to the solution directory.
    /// </summary>
    private readonly ISolution mySolution;
    private readonly IPsiFiles myPsiFiles;
    private readonly ILogger myLogger;

    public CSharpEvalHost(ISolution solution, IPsiFiles psiFiles, ILogger logger)
    {
      mySolution = solution;
      myPsiFiles = psiFiles;
      myLogger = logger;
      var csharpEvalModel = solution.GetProtocolSolution().GetCSharpEvalModel();

      // Binding in the constructor makes both endpoints answer as soon as the component exists;
      // SetAsync lets each handler return a Task.
      csharpEvalModel.ResolveMethodCalls.SetAsync(ResolveMethodCalls);
      csharpEvalModel.ResolveGeneratedCodeCalls.SetAsync(ResolveGeneratedCodeCalls);
    }

    private async Task<ResolveApiCallsResult> ResolveMethodCalls(Lifetime lifetime,
                                                                 ResolveMethodCallsRequest request)
    {
      // All PSI reads below happen inside the lambda given to CommitWithRetryBackgroundRead, under
      // the request's lifetime.
      return await myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var sourceFile = FindSourceFile(request.FilePath);
        if (sourceFile == null)
        {
          myLogger.Warn($"Can't find source file for {request.FilePath}");
          return new ResolveApiCallsResult(new List<ResolvedApiCall>());
        }

        var csFile = sourceFile.GetPrimaryPsiFile() as ICSharpFile;
        if (csFile == null)
        {
          myLogger.Warn($"Can't find C# PSI file for {request.FilePath}");
          return new ResolveApiCallsResult(new List<ResolvedApiCall>());
        }

        // References resolve against the source file's resolve context while the cookie lives; it
        // is disposed only after the calls are collected.
        using (CompilationContextCookie.GetOrCreate(sourceFile.GetResolveContext()))
        {
          // The offset picks a token, and the method declaration enclosing it is used; an offset
          // outside any method yields null and an empty result.
          var methodDeclaration = FindMethodAtOffset(csFile, request.MethodOffset);
          if (methodDeclaration == null)
          {
            myLogger.Warn($"Can't find method at offset {request.MethodOffset} in {request.FilePath}");
            return new ResolveApiCallsResult(new List<ResolvedApiCall>());
          }

          return new ResolveApiCallsResult(CollectResolvedCalls(methodDeclaration));
        }
      });
    }

    private async Task<ResolveApiCallsResult> ResolveGeneratedCodeCalls(Lifetime lifetime,
                                                                         ResolveGeneratedCodeCallsRequest request)
    {
      return await myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var sourceFile = FindSourceFile(request.FilePath);
        if (sourceFile == null)
        {
          myLogger.Warn($"Can't find source file for {request.FilePath}");
          return new ResolveApiCallsResult(new List<ResolvedApiCall>());
        }

        if (!(sourceFile.GetPrimaryPsiFile() is ICSharpFile))
        {
          myLogger.Warn($"Can't find C# PSI file for {request.FilePath}");
          return new ResolveApiCallsResult(new List<ResolvedApiCall>());
        }

        using (CompilationContextCookie.GetOrCreate(sourceFile.GetResolveContext()))
        {
          // The generated code goes in at CaretOffset, which must lie within 0..length or Append
          // throws; e.g. text "abc def", caret 3, code "X" gives "abcX def".
          var documentText = sourceFile.Document.GetText();

          var combinedText = new StringBuilder();
          combinedText.Append(documentText, 0, request.CaretOffset);
          combinedText.Append(request.GeneratedCode);
          combinedText.Append(documentText, request.CaretOffset, documentText.Length - request.CaretOffset);

          // The combined text is parsed separately, so the real document and its PSI stay
          // unchanged.
          var sandboxFile = CreateSandboxFile(combinedText.ToString(), sourceFile.GetPsiModule(), sourceFile);
          if (sandboxFile == null)
          {
            myLogger.Warn($"Can't create sandbox file for {request.FilePath}");
            return new ResolveApiCallsResult(new List<ResolvedApiCall>());
          }

          // The first method in tree order with that name is taken, so an earlier same-named
          // method in the file wins over the generated one.
          var methodDeclaration = FindMethodByName(sandboxFile, request.MethodName);
          if (methodDeclaration == null)
          {
            myLogger.Warn($"Can't find method '{request.MethodName}' in sandbox for {request.FilePath}");
            return new ResolveApiCallsResult(new List<ResolvedApiCall>());
          }

          return new ResolveApiCallsResult(CollectResolvedCalls(methodDeclaration));
        }
      });
    }

    private IPsiSourceFile FindSourceFile(string filePath)
    {
      // When the path is linked into several projects, SelectBestProjectFile picks one; no project
      // file gives null.
      var fileSystemPath = VirtualFileSystemPath.Parse(filePath, mySolution.GetInteractionContext());
      var projectItems = mySolution.FindProjectItemsByLocation(fileSystemPath).OfType<IProjectFile>();
      var primaryProjectFile = projectItems.SelectBestProjectFile();

      return primaryProjectFile?.ToSourceFile();
    }

    private static IMethodDeclaration FindMethodAtOffset(IFile file, int offset)
    {
      var treeOffset = new TreeOffset(offset);
      var token = file.FindTokenAt(treeOffset);
      if (token == null)
        return null;

      return token.GetContainingNode<IMethodDeclaration>();
    }

    private static IMethodDeclaration FindMethodByName(IFile file, string methodName)
    {
      // Walks the whole tree and returns the first name match, or null when none matches.
      foreach (var element in file.ThisAndDescendants().ToEnumerable())
      {
        if (element is IMethodDeclaration method && method.DeclaredName == methodName)
          return method;
      }

      return null;
    }

    private List<ResolvedApiCall> CollectResolvedCalls(IMethodDeclaration methodDeclaration)
    {
      var result = new List<ResolvedApiCall>();
      var solutionDir = mySolution.SolutionDirectory;
      // Tracks reference owners already handled, so a node and its name identifier do not report
      // the same references twice.
      var visitedOwners = new HashSet<ITreeNode>();

      foreach (var element in methodDeclaration.ThisAndDescendants().ToEnumerable())
      {
        // For an identifier the references hang on its parent node, so the parent is asked
        // instead; a null parent or element gives an empty collection rather than a failure.
        // Each node's references are taken only once.
        var owner = element is IIdentifier ownerIdentifier ? ownerIdentifier.Parent : element;
        // Add returns false for an owner seen before; a null owner skips this check.
        if (owner != null && !visitedOwners.Add(owner))
          continue;

        var references = element is IIdentifier identifier
          ? identifier.Parent?.GetFirstClassReferences() ?? ReferenceCollection.Empty
          : element?.GetFirstClassReferences() ?? ReferenceCollection.Empty;

        foreach (var reference in references)
        {
          var resolveResult = reference.Resolve();

          // References that fail to resolve acceptably are skipped, so broken calls are not
          // reported.
          if (!resolveResult.ResolveErrorType.IsAcceptable)
            continue;

          var declaredElement = resolveResult.DeclaredElement;
          // Only methods and properties count; fields, types, locals and other targets are
          // ignored.
          if (declaredElement is IMethod || declaredElement is IProperty)
          {
            var qualifiedName = GetQualifiedName(declaredElement);
            if (qualifiedName == null)
              continue;

            // Elements with no source file, such as compiled library members, are reported with an
            // empty path and false.
            var isProjectContent = false;
            var filePath = "";
            var sourceFiles = declaredElement.GetSourceFiles();
            if (!sourceFiles.IsEmpty)
            {
              // With several declaring files, as for partial declarations, only the first is used.
              var sourceFile = sourceFiles.FirstOrDefault();
              if (sourceFile != null)
              {
                var sourceFileLocation = sourceFile.GetLocation();
                isProjectContent = IsInProjectContent(sourceFile);
                // Example: solution dir /s and file /s/src/A.cs in an opened project give
                // "src/A.cs"; otherwise the full path is kept.
                filePath = !solutionDir.IsEmpty && isProjectContent
                  ? sourceFileLocation.MakeRelativeTo(solutionDir).FullPath
                  : sourceFileLocation.FullPath;
              }
            }

            // No deduplication across owners, so a method called twice yields two entries.
            result.Add(new ResolvedApiCall(qualifiedName, filePath, isProjectContent));
          }
        }
      }

      return result;
    }

    private static string GetQualifiedName(IDeclaredElement element)
    {
      if (element is IClrDeclaredElement clrElement)
      {
        var containingType = clrElement.GetContainingType();
        if (containingType != null)
        {
          // E.g. method Foo declared in type N.C gives "N.C.Foo"; without a containing type only
          // the short name is returned.
          return containingType.GetClrName().FullName + "." + element.ShortName;
        }
      }

      return element.ShortName;
    }

    private static bool IsInProjectContent(IPsiSourceFile sourceFile)
    {
      var projectFile = sourceFile.ToProjectFile();
      if (projectFile != null)
      {
        var project = projectFile.GetProject();
        // A missing project or one that is not opened counts as outside the project content.
        return project?.IsOpened == true;
      }

      return false;
    }

    private static IFile CreateSandboxFile(string text, IPsiModule module, IPsiSourceFile originalFile)
    {
      // Lexes the text with the original file's primary lexer and parses it against the given
      // module and original file.
      var stringBuffer = new StringBuffer(text);

      var languageService = originalFile.PrimaryPsiLanguage.LanguageService();
      if (languageService == null)
        return null;

      var lexerFactory = languageService.GetPrimaryLexerFactory();
      var lexer = lexerFactory.CreateLexer(stringBuffer);

      var tokenBuffer = new TokenBuffer(lexer);
      var parser = languageService.CreateParser(tokenBuffer.CreateLexer(), module, originalFile);
      var file = parser.ParseFile();

      if (file == null)
        return null;

      // CreateSandBoxFor places the parsed file under a SandBox parent; if that parent is not a
      // SandBox, null is returned.
      file.CreateSandBoxFor(module);

      if (!(file.Parent is SandBox sandBox))
        return null;

      var primaryPsiFile = originalFile.GetPrimaryPsiFile();
      if (primaryPsiFile == null)
        return null;

      // Attaching the sandbox to the real file's PSI lets names in the spliced text resolve as
      // they would in the original file.
      sandBox.SetContext(primaryPsiFile, SandBoxContextType.Normal);

      return file;
    }
  }
}
