/*
 * Builds C# source text for each declaration of the type that encloses a document offset, with
 * line numbers mapped into that text, for the debugger's DFA. GetTypePresentationForDfa resolves
 * the syntax node at the offset. In a file with top-level code it wraps the whole file; otherwise
 * it climbs to the enclosing type and member, then visits every declaration of that type sorted by
 * file path. Each C# declaration is wrapped by GetNamespaceWithUsings, which prepends #define
 * lines, using directives and a namespace block and counts added lines so positions can be
 * shifted.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
  [Language(typeof(CSharpLanguage))]
  public class DFASupportCSharp : IRiderDFASupport
  {
    private readonly ILogger myLogger;


    public DFASupportCSharp(ILogger logger)
    {
      myLogger = logger;
    }
    
    
    public GetTypeRepresentationForDFAResult GetTypePresentationForDfa(Lifetime lifetime,
                                                           GetTypeRepresentationForDFAArg arg,
                                                           IPsiSourceFile psiSourceFile,
                                                           DocumentOffset offset)
    {
      // Each ThrowIfNotAlive aborts with an exception once the lifetime has ended, so a cancelled
      // request does no further PSI work.
      lifetime.ThrowIfNotAlive();
      
      // The C# PSI tree covering the offset; the node is then found by translating the document
      // offset into the file's tree offset.
      var csFile = (ICSharpFile)psiSourceFile.GetPsiFile<CSharpLanguage>(new DocumentRange(offset)) ?? throw new NullReferenceException("Can't be null");
      var node = (csFile.FindNodeAt((csFile as IFile).Translate(offset)) as ITreeNode) ?? throw new NullReferenceException("Can't be null");

      lifetime.ThrowIfNotAlive();
      
      // Names of every preprocessor symbol defined for the project module, returned alongside the
      // declarations.
      var defaultDirectives = csFile.GetPsiModule().GetAllDefines().Select(x => x.Name).ToList();

      lifetime.ThrowIfNotAlive();

      // Line and column come from arg.Offset, which is separate from the offset parameter used to
      // find the node.
      var coords = psiSourceFile.Document.GetCoordsByOffset(arg.Offset);
      var execColumn = (int) coords.Column;
      
      if (csFile.TopLevelCode != null) // it means that we're in global class
      {
        // With top-level code the whole file text is wrapped with no namespace, so the line shift
        // equals the number of #define and using lines added.
        var imports = CollectImports(lifetime, csFile);
        var namespaceWithUsings = GetNamespaceWithUsings(new List<AliasInfo>(), imports, null, csFile.GetText(), csFile.GetPreprocessorConditionals(), out var addedToStartLines);
        var endLine = int.MaxValue;
        
        var classStartLine = (int) coords.Line + addedToStartLines;
        
        // By argument position this result holds the shifted execution line, the header length as
        // the start line, an unbounded end line and zero as the document start line.
        return new GetTypeRepresentationForDFAResult(
          true,
          defaultDirectives,
          new List<DFATypeDeclarationInfo>()
          {
            new DFACurrentClassDeclarationInfo(classStartLine, execColumn, addedToStartLines, (int) endLine, 0, namespaceWithUsings)
          });
        
      }

      var classLikeDeclaration = LookForDeclaration(lifetime, node, out var startDocLine, out var endDocLine);
      
      lifetime.ThrowIfNotAlive();

      // All declarations of the type, including partial parts in other files, ordered by full file
      // path ignoring case; an empty location only logs a warning and the comparison still runs.
      var sortedDeclarations =  classLikeDeclaration.DeclaredElement.NotNull("Not null declared element is expected here").GetDeclarations()
        .Sort((a, b) =>
        {
          var aSourceFile = a.GetSourceFile().GetLocation();
          var bSourceFile = b.GetSourceFile().GetLocation();

          if (aSourceFile.IsEmpty || bSourceFile.IsEmpty)
            myLogger.Warn("Can't determine the right order of partial classes");
          
          return StringComparer.OrdinalIgnoreCase.Compare(aSourceFile.FullPath, bSourceFile.FullPath);
        })
        .ToArray();

      var namespaceDeclaration = TryGetNamespaceDeclaration(classLikeDeclaration);
      var namespaceName = namespaceDeclaration?.QualifiedName;

      var items = new List<DFATypeDeclarationInfo>();
      foreach (var declaration in sortedDeclarations)
      {
        lifetime.ThrowIfNotAlive();

        // Reference equality picks out the declaration containing the offset, which gets
        // line-mapped text; the others get text only.
        if (declaration == classLikeDeclaration)
        {
          var currentSourceFile = declaration.GetSourceFile();
          var declarationInfo = GetTextForCurrentClassDeclaration(lifetime, arg, classLikeDeclaration, currentSourceFile, startDocLine, endDocLine,
            execColumn, namespaceDeclaration, namespaceName);
          items.Add(declarationInfo);
          continue;
        }

        if (declaration is ICSharpDeclaration _)
        {
          var declarationInfo = GetPartialClassDeclarationInfo(lifetime, namespaceDeclaration, namespaceName, declaration);
          items.Add(declarationInfo);
          continue;
        }
        
        // A declaration that is not C# syntax becomes a placeholder holding just its source file
        // name, or "unknown" when that is missing.
        items.Add(new DFASpecialFileDeclarationInfo(declaration.GetSourceFile()?.Name ?? "unknown"));
      }

      return new GetTypeRepresentationForDFAResult(false, defaultDirectives, items);
    }

    /// <summary>
    /// Finds the enclosing type and the document lines of the member body. The range is taken in
    /// order from the function body, function arrow clause, property arrow clause, indexer arrow
    /// clause, then field initializer; when none exists it throws NotImplementedException.
    /// </summary>
    private static IClassLikeDeclaration LookForDeclaration(Lifetime lf, ITreeNode currentNode, out Int32<DocLine> startLine, out Int32<DocLine> endLine)
    {
      var classLikeDeclaration = LookForParentDeclarations(currentNode, lf, out var functionDeclaration, out var expressionProperty,
        out var indexerDeclaration, out var fieldDeclaration); // stop at declaration with almost the same offset

      var range =(functionDeclaration?.Body?.GetDocumentRange() ??
                 (functionDeclaration as IExpressionBodyOwnerDeclaration)?.ArrowClause.GetDocumentRange()) ?? 
                 expressionProperty?.ArrowClause.GetDocumentRange() ?? 
                 indexerDeclaration?.ArrowClause.GetDocumentRange() ??
                 fieldDeclaration?.Initializer.GetDocumentRange()
                 ?? throw new NotImplementedException("We can't find the method start line");
      
      startLine = range.StartOffset.ToDocumentCoords().Line;
      endLine = range.EndOffset.ToDocumentCoords().Line;
      
      return classLikeDeclaration;
    }

    /// <summary>
    /// Walks from the node up to the root, assigning each matching ancestor to its slot; later
    /// assignments overwrite earlier ones, so each slot ends with the outermost match, and a method
    /// in a nested class reports the outer class. Throws when no type is found and asserts that
    /// some member kind was seen.
    /// </summary>
    private static IClassLikeDeclaration LookForParentDeclarations(ITreeNode currentNode,
                                                                   Lifetime lf,
                                                                   out ICSharpFunctionDeclaration functionDeclaration,
                                                                   out IPropertyDeclaration expressionProperty,
                                                                   out IIndexerDeclaration indexerDeclaration,
                                                                   out IFieldDeclaration fieldDeclaration)
    {
      functionDeclaration = null;
      expressionProperty = null;
      indexerDeclaration = null;
      fieldDeclaration = null;
      IClassLikeDeclaration typeDeclaration = null;
      while (currentNode != null)
      {
        lf.ThrowIfNotAlive();
        switch (currentNode)
        {
          case ICSharpFunctionDeclaration methodDeclaration:
            functionDeclaration = methodDeclaration;
            break;
          case IPropertyDeclaration property:
            expressionProperty = property;
            break;
          case IIndexerDeclaration indexer:
            indexerDeclaration = indexer;
            break;
          case IFieldDeclaration field:
            fieldDeclaration = field;
            break;
          case IClassLikeDeclaration classDeclaration:
            typeDeclaration = classDeclaration;
            break;
        }

        currentNode = currentNode.Parent;
      }

      if (typeDeclaration == null)
        throw new System.NullReferenceException("");
      
      Assertion.Assert(expressionProperty != null || functionDeclaration != null || indexerDeclaration != null || fieldDeclaration != null, 
        "expressionProperty != null || functionDeclaration != null || indexerDeclaration != null || fieldDeclaration != null");
      
      return typeDeclaration;
    }
    
    
    /// <summary>
    /// Turns each using directive written inside the namespace into an AliasInfo holding its full
    /// text; a null namespace gives an empty list.
    /// </summary>
    private static List<AliasInfo> GetAliasesFromNamespaceAndFile(ICSharpTypeAndNamespaceHolderDeclaration namespaceDeclaration)
    {
      if (namespaceDeclaration == null)
        return new List<AliasInfo>();

      var importsHolder = namespaceDeclaration.Imports;
      var imports = importsHolder.Select(x => (x as ITreeNode).GetText()).Select(x => new AliasInfo(x, false));

      return imports.ToList();
    }
    
    
    private static DFACurrentClassDeclarationInfo GetTextForCurrentClassDeclaration(Lifetime lifetime,
      GetTypeRepresentationForDFAArg arg,
      IClassLikeDeclaration classDeclaration,
      IPsiSourceFile currentSourceFile,
      Int32<DocLine> startLine,
      Int32<DocLine> endDocLine,
      int execColumn,
      ICSharpTypeAndNamespaceHolderDeclaration namespaceDeclaration,
      string namespaceName)
    {
      var file = (ICSharpFile)currentSourceFile.GetPrimaryPsiFile().NotNull("currentSourceFile.GetPrimaryPsiFile()");
      
      var imports = CollectImports(lifetime, file);
      var classDeclarationOffset = classDeclaration.GetDocumentRange().StartOffset.ToDocumentCoords().Line;
      var startDocLine = startLine - classDeclarationOffset;
      var endDocLine2 = endDocLine - classDeclarationOffset;
      
      // Only the type's own text is wrapped, not the whole file, which is why lines are measured
      // from the declaration start.
      var namespaceWithUsings = GetNamespaceWithUsings(
        GetAliasesFromNamespaceAndFile(namespaceDeclaration), imports, namespaceName,
        classDeclaration.GetText(), file.GetPreprocessorConditionals(), out var addedToStartLines);
      var classStartLine = (int)startDocLine + addedToStartLines;
      var endLine = (int)endDocLine2 + addedToStartLines;

      var coords = currentSourceFile.Document.GetCoordsByOffset(arg.Offset);
      var execLine = (int)(coords.Line - classDeclarationOffset) + addedToStartLines;
      
      return new DFACurrentClassDeclarationInfo(execLine, execColumn, classStartLine, endLine, (int)startLine, namespaceWithUsings);
    }

    /// <summary>
    /// Other partial parts need only their wrapped text, so the header line count is discarded;
    /// usings come from the part's own file, while the namespace name is that of the current
    /// declaration.
    /// </summary>
    private static DFAPartialClassDeclarationInfo GetPartialClassDeclarationInfo(
      Lifetime lifetime,
      ICSharpTypeAndNamespaceHolderDeclaration namespaceDeclaration,
      string namespaceName,
      IDeclaration declaration)
    {
      lifetime.ThrowIfNotAlive();
      var imports = CollectImports(lifetime, (ICSharpFile)(declaration.GetSourceFile() ?? throw new NullReferenceException("Not null source file is expected here")).GetPrimaryPsiFile());
      var namespaceWithUsings = GetNamespaceWithUsings(GetAliasesFromNamespaceAndFile(TryGetNamespaceDeclaration(declaration)), imports, namespaceName,
        declaration.GetText(), ((ICSharpFile)declaration.GetSourceFile().GetPrimaryPsiFile().NotNull("declaration.GetSourceFile().GetPrimaryPsiFile()")).GetPreprocessorConditionals(),
        out var _);
      
      return new DFAPartialClassDeclarationInfo(namespaceWithUsings);
    }
    
    /// <summary>
    /// Takes the declaration's grandparent as its namespace declaration; null when either parent is
    /// missing, and a grandparent of another kind makes the cast throw.
    /// </summary>
    private static ICSharpNamespaceDeclaration TryGetNamespaceDeclaration(IDeclaration classLikeDeclaration)
    {
      return (ICSharpNamespaceDeclaration)classLikeDeclaration.Parent?.Parent;
    }
    /// <summary>
    /// Renders the file's effective using directives as text without the keyword: "static X" or "X"
    /// for symbol imports, "unsafe A = B" or "A = B" for aliases; any other directive kind throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static List<string> CollectImports(Lifetime lf, ICSharpFile file)
    {
      var importsList = new List<string>();
      foreach (var effectiveUsingDirective in file.NotNull().GetEffectiveUsingDirectives())
      {
        lf.ThrowIfNotAlive();
        switch (effectiveUsingDirective)
        {
          case IUsingSymbolDirective usingSymbol:
            var importedName = (usingSymbol.ImportedSymbolName as ITreeNode).GetText();
            var staticModifierBlock = effectiveUsingDirective.IsStatic ? "static " : "";
            importsList.Add(staticModifierBlock + importedName);
            break;
          case IUsingAliasDirective usingAlias:
            var namespaceOrTypeName = (usingAlias.NamespaceOrType as ITreeNode).GetText();
            var unsafeModifierBlock = usingAlias.IsUnsafe ? "unsafe " : "";
            importsList.Add(unsafeModifierBlock + usingAlias.AliasName + " = " + namespaceOrTypeName);
            break;
          default:
            throw new ArgumentOutOfRangeException(nameof(effectiveUsingDirective));
        }
      }

      return importsList;
    }

    /// <summary>
    /// Layout: #define lines, using lines, an optional namespace opening, the namespace's own
    /// directives, the code, then a closing brace on its own line. The counter adds one per define,
    /// using and namespace directive and one for the closing brace, but none for the namespace
    /// opening line. Example: two defines, three usings, a namespace and one directive give 7.
    /// </summary>
    private static string GetNamespaceWithUsings(ICollection<AliasInfo> aliases, ICollection<string> imports, string namespaceName,
      string code, PreProcessingDirectivesInFile preprocessorDirectivesInFile, out int addedToStartLines)
    {
      var namespaceWithUsings = new StringBuilder();
      addedToStartLines = 0;
      foreach (var preprocessorDefine in preprocessorDirectivesInFile.PossibleDefinedNames)
      {
        addedToStartLines += 1;
        namespaceWithUsings.AppendLine("#define " + preprocessorDefine);
      }

      foreach (var import in imports)
      {
        
        addedToStartLines += 1;
        namespaceWithUsings.AppendLine("using " + import + ";");
      }

      if (namespaceName != null)
      {
        namespaceWithUsings.AppendLine("namespace " + namespaceName + " {");
      }

      foreach (var import in aliases)
      {
        Assertion.Assert(!import.Global, "!import.Global");

        addedToStartLines += 1;
        namespaceWithUsings.AppendLine(import.Name);
      }

      namespaceWithUsings.Append(code);

      if (namespaceName != null)
      {
        namespaceWithUsings.AppendLine();
        namespaceWithUsings.Append("}");
        addedToStartLines += 1;
      }

      return namespaceWithUsings.ToString();
    }
  }

  /// <summary>
  /// Holds the text of a using directive found inside a namespace, emitted verbatim by
  /// GetNamespaceWithUsings, plus a flag that must be false there.
  /// </summary>
  public sealed class AliasInfo
  {
    [NotNull]
    public string Name { get; }
    public bool Global { get; }

    public AliasInfo([NotNull] string name, bool global)
    {
      Name = name;
      Global = global;
    }
  }
}
