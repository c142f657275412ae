/*
 * Resolves an identifier at a line and column of a source file to the qualified name of the type
 * or namespace it names, working off the caller's thread. TryResolveTypeAtLocation runs
 * DoResolveType inside an interruptable read activity queued on the solution locks, after
 * committing all documents. It hands the outcome back through a task completion source: a name,
 * null for no match or failure, or a cancelled task. DoResolveType finds the C# PSI file, picks a
 * statement position in the enclosing block or lambda, reparses the identifier there and resolves
 * its reference, checking for interruption between steps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  public static class TypeUtil
  {
    public static Task<string> TryResolveTypeAtLocation(Lifetime lifetime, string identifier, string fileName,
      int line, int column, ISolution solution, ILogger logger)
    {
      // A null file name yields a null task, not a task with a null result, so callers must handle
      // both.
      if (fileName == null)
        return null;

      var path = fileName.ParseVirtualPathSafe(InteractionContext.Local);

      var ira = new InterruptableReadActivityThe(lifetime, solution.Locks);

      var tcs = new TaskCompletionSource<string>();

      ira.FuncRun = () =>
      {
        try
        {
          var result = DoResolveType(identifier, line, column, solution, path, logger);
          tcs.SetResult(result);
        }
        catch (OperationCanceledException)
        {
          // Cancellation is rethrown rather than turned into a result, leaving the task to be
          // cancelled through FuncCancelled.
          throw;
        }
        catch (Exception e)
        {
          // Any other failure is logged and reported as "no type" (null), so the awaiting caller
          // never sees the exception.
          logger.Warn(e, "Failed to DoRedolveType");
          tcs.SetResult(null);
        }
      };
      // Committing first makes the PSI trees match the current document text before any of them
      // are read.
      ira.FuncStart = () => { solution.GetPsiServices().Files.CommitAllDocuments(); };
      ira.FuncCancelled = () => tcs.TrySetCanceled();

      // The start may run now or later, depending on lock state, so the task is returned at once
      // and completes later.
      solution.Locks.ExecuteOrQueue(lifetime, "Start IRA for ResolveType", () => ira.DoStart());
      return tcs.Task;
    }

    private static string DoResolveType(string identifier, int line, int column, ISolution solution,
      VirtualFileSystemPath path, ILogger logger)
    {
      Interruption.Current.CheckAndThrow();
      var projectItems = solution.FindProjectItemsByLocation(path);
      Interruption.Current.CheckAndThrow();

      var projectFile = projectItems.OfType<IProjectFile>().SelectBestProjectFile();
      if (projectFile == null)
      {
        logger.Trace("No project file found for {0}", path);
        return null;
      }

      var iPsiSourceFile = solution.PsiModules().GetPsiSourceFilesFor(projectFile).FirstOrDefault();
      Interruption.Current.CheckAndThrow();
      if (iPsiSourceFile == null)
      {
        logger.Trace("No source files found for {0}", projectFile);
        return null;
      }

      var document = iPsiSourceFile.Document;
      // Turns the debugger's line and column into a document offset; the single-point range is
      // used both to pick the PSI file and to find the node.
      var offsetByCoords = document.GetOffsetByCoords(new DocumentCoords((Int32<DocLine>) line, (Int32<DocColumn>) column));
      var documentRange = new DocumentRange(document, new TextRange(offsetByCoords));
      var iCSharpFile = iPsiSourceFile.GetPsiFile<CSharpLanguage>(documentRange) as ICSharpFile;
      Interruption.Current.CheckAndThrow();
      if (iCSharpFile == null)
      {
        logger.Trace("No psiFile file found for {0}", iPsiSourceFile);
        return null;
      }

      var node = iCSharpFile.FindNodeAt(documentRange);
      if (node == null)
        return null;
      Interruption.Current.CheckAndThrow();

      // The nearest block or lambda, counting the node itself, decides the scope in which the
      // identifier is reparsed.
      var statementsOwner = node.GetContainingNode<ITreeNode>(
        t => t is IBlock || t is ILambdaExpression, true);
      ITreeNode sourceNode = null;
      switch (statementsOwner)
      {
        case ILambdaExpression lambdaExpression:
        {
          sourceNode = lambdaExpression.BodyExpression;
          break;
        }
        case IBlock block:
        {
          var statements = block.Statements;
          // For an empty block there is no statement, so the token after the opening brace still
          // places the reparse point inside the block's scope.
          sourceNode = statements.FirstOrDefault() ?? block.LBrace?.NextSibling;
          break;
        }
      }

      if (sourceNode == null)
        return null;
      var context = CSharpReparseContextEx.FindContext(iCSharpFile, new TreeTextRange(sourceNode.GetTreeStartOffset()));
      Interruption.Current.CheckAndThrow();
      if (context == null)
        return null;

      // Cuts a generic arity suffix, e.g. "List`1" becomes "List", since the backtick form is not
      // valid C# to reparse.
      var colonIndex = identifier.IndexOf('`');
      if (colonIndex != -1)
      {
        identifier = identifier.Substring(0, colonIndex);
      }

      // The spaces and semicolon make the identifier parse as an expression statement at that
      // position.
      var reparseResult = context.GetReparseResult($" {identifier}; ");
      Interruption.Current.CheckAndThrow();
      // get referenceExpression

      IReferenceExpression referenceExpression = null;
      var newNode = reparseResult.NewNode;
      // The reparse result may be the reference expression itself, or a block whose first
      // statement wraps it; any other shape gives null.
      switch (newNode)
      {
        case IReferenceExpression expression:
          referenceExpression = expression;
          break;
        case IBlock iBlock:
        {
          var statements = iBlock.Statements;
          var expressionStatement = statements.FirstOrDefault() as IExpressionStatement;
          if (expressionStatement != null)
          {
            referenceExpression = expressionStatement.Expression as IReferenceExpression;
          }

          break;
        }
      }

      if (referenceExpression == null)
        return null;

      var resolveResultWithInfo = referenceExpression.Reference.Resolve();
      Interruption.Current.CheckAndThrow();
      if (resolveResultWithInfo.ResolveErrorType == ResolveErrorType.OK)
      {
        var iTypeElement = resolveResultWithInfo.DeclaredElement as ITypeElement;
        if (iTypeElement != null)
        {
          // Prefixes the names of the outer types, so Inner nested in Outer in namespace N becomes
          // "Outer.Inner" and then "N.Outer.Inner".
          var longName = iTypeElement.ShortName;
          var iMethod = iTypeElement;
          while ((iMethod = iMethod.GetContainingType()) != null)
          {
            longName = $"{iMethod.ShortName}.{longName}";
          }

          var qualifiedName = iTypeElement.GetContainingNamespace().QualifiedName;
          // A type in the global namespace has an empty qualified namespace name and yields only
          // its nested name.
          var result = StringUtil.IsNullOrEmpty(qualifiedName)
            ? longName
            : $"{qualifiedName}." + longName;
          return result;
        }

        var ns = resolveResultWithInfo.DeclaredElement as INamespace;
        if (ns != null)
        {
          return ns.QualifiedName;
        }
      }

      // Resolve errors and other declared elements, such as methods or locals, give null.
      return null;
    }
  }
}
