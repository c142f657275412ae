/*
 * Lets the debugger worker map source positions to expressions in the current solution. For each
 * debugger session, three handlers are set on the worker-to-host model. The first returns the
 * source text of a callable within a line and column range, the second lists the expressions in a
 * range with their offsets, and the third returns the range of the expression starting at a
 * position. All three go through CommitWithRetryBackgroundRead. It turns the file path into a
 * project file, finds the language's ISourceCallableExpressionsProvider and runs the handler's
 * query inside the file's compilation context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Debugger;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [SolutionComponent]
  public class DebuggerExpressionRangeHost : JetBrains.Debugger.Host.IDebuggerFeatureHost
  {
    private readonly ISolution mySolution;
    private readonly LanguageManager myLanguageManager;
    private readonly IPsiFiles myPsiFiles;

    public DebuggerExpressionRangeHost(ISolution solution, LanguageManager languageManager, IPsiFiles psiFiles)
    {
      mySolution = solution;
      myLanguageManager = languageManager;
      myPsiFiles = psiFiles;
    }

    public void RegisterDebuggerSession(Lifetime debuggerSessionLifetime, long sessionId,
      Rider.Model.DebuggerHostToWorker.DebuggerWorkerToHostModel model)
    {
      // Binds the three handlers to the model passed in for this session.
      model.GetExpressionForILRange.Set(GetExpressionForILRangeHandler);
      model.GetExpressionListForILRange.Set(GetExpressionListForILRangeHandler);
      model.GetExpressionRangeForStartOffset.Set(GetExpressionRangeForStartOffsetHandler);
    }

    private Task<string> GetExpressionForILRangeHandler(Lifetime lifetime,
      Rider.Model.DebuggerHostToWorker.GetExpressionForILRangeArg arg)
    {
      // The call index and callable name are passed to the provider together with the range, and
      // the provider's string becomes the task's result.
      return CommitWithRetryBackgroundRead(lifetime, arg.FilePath, (provider, projectFile) =>
        provider.GetCallableSource(projectFile, mySolution, arg.StartLine, arg.StartCol, arg.EndLine, arg.EndCol,
          arg.CallIndex, arg.CallableName));
    }

    private Task<List<Rider.Model.DebuggerHostToWorker.GetExpressionListForILRangeResult>> GetExpressionListForILRangeHandler(
      Lifetime lifetime, Rider.Model.DebuggerHostToWorker.GetExpressionListForILRangeArg arg)
    {
      return CommitWithRetryBackgroundRead(lifetime, arg.FilePath, (provider, projectFile) =>
        {
          var list = provider.GetExpressionList(projectFile, mySolution, arg.StartLine, arg.StartCol, arg.EndLine,
            arg.EndCol);
          // A null list from the provider stays null instead of becoming an empty list.
          if (list == null) return null;
          // Each range is flattened to plain offsets: start and end of the full presentation range
          // and of the main component range, alongside the metadata name and expression text.
          return list
            .Select(range => new Rider.Model.DebuggerHostToWorker.GetExpressionListForILRangeResult(
              range.FullPresentationRange.StartOffset.Offset,
              range.FullPresentationRange.EndOffset.Offset,
              range.MetadataName,
              range.ExpressionText,
              range.MainComponentRange.StartOffset.Offset,
              range.MainComponentRange.EndOffset.Offset)
            )
            .ToList();
        });
    }

    private Task<Rider.Model.DebuggerHostToWorker.GetExpressionRangeForStartOffsetResult> GetExpressionRangeForStartOffsetHandler(
      Lifetime lifetime, Rider.Model.DebuggerHostToWorker.GetExpressionRangeForStartOffsetArg arg)
    {
      return CommitWithRetryBackgroundRead(lifetime, arg.FilePath, (provider, projectFile) =>
        {
          DocumentRange r = provider.GetExpressionRange(projectFile, mySolution, arg.StartLine, arg.StartCol);
          // An invalid range from the provider is reported as a null result rather than an error.
          if (!r.IsValid()) return null;
          var doc = r.Document;
          var sc = doc.GetCoordsByOffset(r.StartOffset.Offset);
          // Each coordinate goes through GetHashCode and then has one added before it goes into
          // the result.
          var sLine = sc.Line.GetHashCode() + 1;
          var sColumn = sc.Column.GetHashCode() + 1;
          var ec = doc.GetCoordsByOffset(r.EndOffset.Offset);
          var eLine = ec.Line.GetHashCode() + 1;
          var eColumn = ec.Column.GetHashCode() + 1;
          return new Rider.Model.DebuggerHostToWorker.GetExpressionRangeForStartOffsetResult(sLine, sColumn, eLine,
            eColumn);
        });
    }

    /// <summary>
    /// Shared wrapper for the three handlers. Each failed precondition throws an ArgumentException
    /// whose message names the failed step, and action runs only when every check passes.
    /// </summary>
    [CanBeNull]
    private Task<T> CommitWithRetryBackgroundRead<T>(Lifetime lifetime, string filePath,
      Func<ISourceCallableExpressionsProvider, IProjectFile, T> action)
    {
      // The whole lookup and the action are passed as one delegate to
      // IPsiFiles.CommitWithRetryBackgroundRead under the request's lifetime.
      return myPsiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
      {
        var path = filePath.ParseVirtualPathSafe(InteractionContext.Local);
        if (path.IsNullOrEmpty()) throw new ArgumentException("Parsed path is null or empty");
        // Of the project items at this location, only project files are kept, and
        // SelectBestProjectFile picks one of them.
        var projectFile = mySolution.FindProjectItemsByLocation(path).OfType<IProjectFile>().SelectBestProjectFile();
        if (projectFile == null) throw new ArgumentException("Project file is null");
        // Rejects the request when the current document differs too much from the file at the
        // given path, since the incoming line and column positions could then point at the wrong
        // code.
        if (!projectFile.GetDocument().IsSubsetOfFileApproximately(filePath))
          throw new ArgumentException("Source file was considerably changed since last build");

        var primaryPsiFile = projectFile.GetPrimaryPsiFile();
        if (primaryPsiFile == null) throw new ArgumentException("Primary psi file is null");
        
        // The provider is looked up by the language of the primary PSI file, so a file whose
        // language has no provider fails here.
        var provider = myLanguageManager.TryGetService<ISourceCallableExpressionsProvider>(primaryPsiFile.Language);
        if (provider == null) throw new ArgumentException("No provider found");
        var sourceFile = projectFile.ToSourceFile();
        if (sourceFile == null) throw new ArgumentException("PsiSourceFile for projectFile is null");
        // The cookie is disposed when the delegate returns, after action has run within the source
        // file's resolve context.
        using var cookie = CompilationContextCookie.GetOrCreate(sourceFile.ResolveContext);
        return action(provider, projectFile);
      });
    }
  }
}
