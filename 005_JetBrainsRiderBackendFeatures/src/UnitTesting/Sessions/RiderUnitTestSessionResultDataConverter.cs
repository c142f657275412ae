/*
 * Builds the protocol result record for one node of a unit test session tree. It combines the
 * node's own display state with the stored result data of the node's element and of that element's
 * parent. The public ConvertResultData resolves the element and gathers its result, result data
 * and analyzer conclusions, then passes them to a private overload that assembles the record.
 * ResultDataDescriptor renders the stored exception and output chunks as text, capped by the
 * configured line limit and by 100 characters per allowed line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Features.ResultAnalysis;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Sessions
{
  [SolutionComponent]
  public class RiderUnitTestSessionResultDataConverter
  {
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly IUnitTestElementRepository myElementRepository;
    [NotNull] private readonly IUnitTestResultManager myResultManager;
    [NotNull] private readonly IconHost myIconHost;
    [NotNull] private readonly RiderUnitTestSettings myUtSettings;
    [NotNull] private readonly IEnumerable<IUnitTestResultAnalyzer> myResultAnalyzers;

    /// <summary>
    /// This single failed-status record is returned to every caller whose node is not a session
    /// tree node.
    /// </summary>
    private static readonly RdUnitTestResultData ourErrorResultData = new RdUnitTestResultData("", null, null, 0, null,
      RdUnitTestStatus.Failed, "".NON_LOCALIZABLE(), null, Guid.Empty, -1, -1, "", 0L, 0, false, "", "", false, "");

    public RiderUnitTestSessionResultDataConverter([NotNull] ILogger logger, [NotNull] IUnitTestElementRepository elementRepository,
      [NotNull] IUnitTestResultManager resultManager, [NotNull] IconHost iconHost, [NotNull] RiderUnitTestSettings utSettings,
      [NotNull] IEnumerable<IUnitTestResultAnalyzer> resultAnalyzers)
    {
      myLogger = logger;
      myElementRepository = elementRepository;
      myResultManager = resultManager;
      myIconHost = iconHost;
      myUtSettings = utSettings;
      myResultAnalyzers = resultAnalyzers;
    }

    [NotNull]
    public RdUnitTestResultData ConvertResultData(int nodeId, [CanBeNull] IUnitTestTreeNode node, [NotNull] IUnitTestSession session)
    {
      // Callers must already hold the unit test read lock; the updater takes it before calling.
      UT.Locks.AssertReadLock();

      if (node is not IUnitTestSessionTreeNode sessionNode)
        return ourErrorResultData;

      // Only nodes whose data value is an element id are resolved to an element. Other session
      // nodes, and ids the repository no longer resolves, get a record built from the node alone,
      // with no service message.
      if (node.IsDataValueOfType<Int32<IUnitTestElement>>(out var elementId))
      {
        var element = myElementRepository.GetBy(elementId);
        if (element == null)
          return ConvertResultData(nodeId, sessionNode, null, null, null, "");

        var result = myResultManager.GetResult(element, session);
        var resultData = myResultManager.GetResultData(element, session);
        var serviceMessage = GetServiceMessage(element, result, session);
        // The parent's result data is fetched so that its exception text can be shown below the
        // element's own.
        var parentResultData = element.Parent != null ? myResultManager.GetResultData(element.Parent, session) : null;
        return ConvertResultData(nodeId, sessionNode, element, resultData, parentResultData, serviceMessage);
      }

      return ConvertResultData(nodeId, sessionNode, null, null, null, "");
    }

    private RdUnitTestResultData ConvertResultData(int nodeId, [NotNull] IUnitTestSessionTreeNode node,
      [CanBeNull] IUnitTestElement unitTestElement, [CanBeNull] UnitTestResultData resultData,
      [CanBeNull] UnitTestResultData parentResultData, [NotNull] string serviceMessage)
    {
      // A null resultData gives empty texts, no trimming and default ids.
      var descriptor = new ResultDataDescriptor(myUtSettings, resultData);
      var parentDescriptor = new ResultDataDescriptor(myUtSettings, parentResultData);

      // The parent's exception text is appended after a separator only when it is non-empty and
      // differs from the element's own, so the same text is never shown twice.
      var exceptionLines = parentDescriptor.ExceptionLines.IsEmpty() || parentDescriptor.ExceptionLines == descriptor.ExceptionLines
        ? descriptor.ExceptionLines
        : descriptor.ExceptionLines + "\n\n-----\n\n" + parentDescriptor.ExceptionLines;

      var name = RiderUnitTestShortifier.ToShortString(node.RichText.Value);
      var nameSpace = (node.ViewModel as TestElementViewModel)?.Namespace.Value;
      var targetFramework = (node.ViewModel as TestElementViewModel)?.TargetFramework.Value;
      var testsCount = node.TestsCount.Value;
      var icon = myIconHost.Transform(RiderUnitTestTreeNodePresenter.GetIcon(node));
      var status = node.Result.Value.Status.Merged.ToRd();
      var message = RiderUnitTestShortifier.ToShortString(node.Result.Value.ShortMessage).IMPORTANT_TODO();
      var statusIcon = myIconHost.Transform(RiderUnitTestTreeNodePresenter.GetStatusIcon(node));
      var providerId = unitTestElement?.Provider.ID ?? "";

      // Duration is truncated to whole milliseconds. The session id and element id keep their
      // default values when no result data was found.
      return new RdUnitTestResultData(name, nameSpace, targetFramework, testsCount, icon, status, message, statusIcon,
        descriptor.SessionId, (int)descriptor.ElementId, nodeId, providerId,
        (long)node.Result.Value.Duration.TotalMilliseconds, node.Result.Value.ChildrenFailCount, node.Result.Value.Outdated,
        exceptionLines, descriptor.OutputLines, descriptor.IsTrimmed, serviceMessage);
    }

    [NotNull]
    private string GetServiceMessage([NotNull] IUnitTestElement element, UnitTestResult result, IUnitTestSession session)
    {
      // Conclusions from all analyzers are pooled, sorted by their own ordering, and joined with a
      // blank line between messages. If there are no conclusions, the result is an empty string.
      var conclusions = new List<UnitTestResultConclusion>();
      try
      {
        foreach (var analyzer in myResultAnalyzers)
          conclusions.AddRange(analyzer.GetConclusions(element, result, session));
      }
      catch (Exception e)
      {
        // When an analyzer throws, the exception is logged silently and the conclusions gathered
        // so far are kept, but the remaining analyzers are skipped.
        myLogger.LogExceptionSilently(e);
      }

      conclusions.Sort();
      return string.Join(Environment.NewLine + Environment.NewLine, conclusions.Select(c => c.Message));
    }

    private class ResultDataDescriptor
    {
      [NotNull] public Guid SessionId { get; }
      [NotNull] public Int32<IUnitTestElement> ElementId { get; }
      public string ExceptionLines { get; }
      public string OutputLines { get; }
      public bool IsTrimmed { get; }

      public ResultDataDescriptor([NotNull] RiderUnitTestSettings utSettings, [CanBeNull] UnitTestResultData data)
      {
        if (data == null)
        {
          ExceptionLines = "";
          OutputLines = "";
          IsTrimmed = false;
          return;
        }

        SessionId = data.SessionId;
        ElementId = data.ElementId;

        // Exceptions and output are limited separately, and IsTrimmed is true if either one was
        // cut.
        var lineLimit = utSettings.OutputLineNumberLimit.Value;

        ExceptionLines = GetLines(data.ExceptionCount, data.GetExceptionInfo,
          (builder, exception) => exception.Render(builder), e => e.GetLineCount(), lineLimit, out var exceptionsTrimmed);
        OutputLines = GetLines(data.OutputChunksCount, data.GetOutputChunk,
          (builder, s) => builder.Write(s), UnitTestResultData.GetLineCount, lineLimit, out var outputTrimmed);

        IsTrimmed = exceptionsTrimmed | outputTrimmed;
      }

      /// <summary>
      /// The limit check runs before each chunk is appended, so the last chunk may overshoot and
      /// then gets cut back. For example, with lineLimit 10 the character cap is 1000. If the
      /// chunks reach 12 lines, the text is cut after the tenth line break, and then to 1000
      /// characters if it is still longer.
      /// </summary>
      private static string GetLines<T>(int chunkCount, Func<int, T> getChunk, Action<StringWriter, T> append,
        Func<T, int> getLineCount, int lineLimit, out bool isTrimmed)
      {
        try
        {
          var lengthLimit = lineLimit * 100;
          var writer = new StringWriter();
          var builder = writer.GetStringBuilder();
          var lineCount = 0;

          for (var i = 0; i < chunkCount; i++)
          {
            if (lineCount > lineLimit || builder.Length > lengthLimit)
              break;

            var chunk = getChunk(i);
            append(writer, chunk);
            lineCount += getLineCount(chunk);
          }

          isTrimmed = false;

          if (lineCount > lineLimit)
          {
            TrimByLineCount(builder, lineLimit);
            isTrimmed = true;
          }

          if (builder.Length > lengthLimit)
          {
            builder.Length = lengthLimit;
            isTrimmed = true;
          }

          return builder.ToString();
        }
        catch (Exception)
        {
          // A failure while fetching, rendering or counting any chunk yields an empty, untrimmed
          // section instead of an error.
          isTrimmed = false;
          return "";
        }
      }

      /// <summary>
      /// Keeps the text up to and including the limit-th break, counting \n, U+0085, U+2028 and
      /// U+2029. With limit 2, "a\nb\nc" becomes "a\nb\n". Text with fewer breaks than the limit is
      /// left unchanged.
      /// </summary>
      private static void TrimByLineCount(StringBuilder builder, int limit)
      {
        var lineCount = 0;
        for (var i = 0; i < builder.Length; i++)
        {
          var c = builder[i];
          if (c == '\n' || c == '\u0085' || c == '\u2028' || c == '\u2029')
            lineCount++;

          if (lineCount == limit)
          {
            builder.Length = i + 1;
            return;
          }
        }
      }
    }
  }
}
