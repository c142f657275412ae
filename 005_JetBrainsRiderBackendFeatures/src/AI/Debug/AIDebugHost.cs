/*
 * Answers the AI debug model's requests for code context around traced lines. The handler resolves
 * the reported file and line pairs to PSI files and turns each line into a token range. It then
 * asks the code set provider for the code around those ranges within a token budget. The work runs
 * as a background read after a PSI commit, under a read lock, and each gathered snippet is
 * returned with its file's full path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Progress;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Feature.Services.AI.Explain;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.AI.Debug;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class AIDebugHost
{
  private static readonly ILogger ourLog = Logger.Root;

  public AIDebugHost(ISolution solution, SolutionModel solutionModel, IPsiFiles psiFiles)
  {
    var aiDebugModel = solutionModel.GetCurrentSolution().GetAIDebugModel();
    aiDebugModel.CollectTraceWatchCodeContext.SetAsync(async (lt, parameters) =>
    {
      return await psiFiles.CommitWithRetryBackgroundRead(lt, () =>
      {
        using (ReadLockCookie.Create())
        {
          // Only the first trace block is checked up front; if its file is not a project file in
          // this solution, the whole request yields null, even when later blocks would resolve.
          var traceBlocksParams = parameters.TraceBlocksParams.Take(1).ToList();
          var filteredParams = GetCodeParams(solution, traceBlocksParams);
          if (filteredParams.FirstOrDefault() == null)
            return null;
          var traceBlocksParams2 = parameters.TraceBlocksParams.ToList();
          var collectCodeParams = GetCodeParams(solution, traceBlocksParams2);

          // The request's token limit becomes the total budget, measured with a GPT chat token
          // counter, and the begin and end marks are handed to the provider as snippet marks.
          var options = new CodeProviderOptions
          {
            EdgeDirections = EdgeDirection.Inspect,
            MaxCost = parameters.TokenLimit,
            TokenCounter = new GPTChatTokenCounter(TokenProfile.Default),
            StartSnippetMark = "/*TRACE_CALL_BEGIN*/",
            EndSnippetMark = "/*TRACE_CALL_END*/"
          };
          return CalculateDebugContext(solution, collectCodeParams, options);
        }
      });
    });
  }

  /// <summary>
  /// Groups the blocks by PSI file in order of first appearance, shifting each line down by one:
  /// (A.cs, 5), (B.cs, 2), (A.cs, 9) give A.cs with 4 and 8, then B.cs with 1; blocks whose file is
  /// not a project file are dropped.
  /// </summary>
  private static List<CollectCodeParams> GetCodeParams(ISolution solution, List<CodeTraceParameters> traceBlocksParams)
  {
    return traceBlocksParams.SelectNotNull(param =>
      {
        var file = VirtualFileSystemPath.Parse(param.File, InteractionContext.SolutionContext);
        if (solution.FindProjectItemsByLocation(file).FirstOrDefault() is not IProjectFile projectFile)
          return null;

        return Pair.Of(projectFile.GetPrimaryPsiFile(), param.Line - 1);
      })
      .GroupBy(pair => pair.First)
      .Select(group => new CollectCodeParams(group.Key, group.Select(pair => pair.Second).ToList()))
      .ToList();
  }

  [CanBeNull]
  private static CodeDebugContextBase CalculateDebugContext(ISolution solution,
    List<CollectCodeParams> traceParams, CodeProviderOptions options)
  {
    // The budget is shared across files: each GetCode call gets what is left, so with a limit of
    // 1000 and a first file counting 700 tokens, the second gets 300; once it reaches zero or
    // below, later files add nothing.
    var tokenCount = options.MaxCost;
    var codeSetProvider = solution.GetComponent<ICodeSetProvider>();
    return new CodeDebugContextSuccess(traceParams
      .SelectMany<CollectCodeParams, CodeSet?>(param =>
      {
        if (tokenCount <= 0)
          return Enumerable.Empty<CodeSet>();
        var doc = param.File.GetDocumentRange().Document;
        var lineRange = param.Lines.SelectNotNull(line =>
        {
          try
          {
            var start = doc.GetLineStartOffset(line);
            var end = doc.GetLineEndOffsetNoLineBreak(line);
            var docRange = new DocumentRange(doc, new TextRange(start, end));
            var treeRange = param.File.Translate(docRange);
            var startToken = (param.File as ITreeNode)!.FindTokenAt(treeRange.StartOffset);
            // When no token is found at the line-end offset, the token one character back is tried
            // instead.
            var endToken = (param.File as ITreeNode)!.FindTokenAt(treeRange.EndOffset) ??
                            (param.File as ITreeNode)!.FindTokenAt(treeRange.EndOffset - 1);
            return startToken != null && endToken != null ? new CodeRange(startToken, endToken) : null;
          }
          catch (ArgumentOutOfRangeException e)
          {
            ourLog.Warn($"The line offset {line} doesn't fit inside the document", e);
            return null;
          }
        });

        options.MaxCost = tokenCount;
        var collectCode = codeSetProvider.GetCode(lineRange, options);
        tokenCount -= collectCode.Select(code => options.TokenCounter.Count(code.Code)).Sum();
        return collectCode;
      })
      .Where(codeSet => codeSet != null)
      .ToList()!.Select(code => new CodeDebugContextBlock(code.Code, code.PsiSourceFile.GetLocation().FullPath))
      .ToList());
  }

}
