/*
 * Turns a unit-test exploration result into a plain-text report of its failures, writes it to a
 * timestamped file in the temp folder and opens that file in the editor. OpenResult runs on a
 * background task scoped to the component lifetime. A Visitor walks the result tree and collects
 * the text, the StreamWriter saves it, and only after that does a main-thread write task ask the
 * editor manager to open the file. The Visitor descends only into nodes whose outcome is Failed,
 * writes one header per failed provider result, and indents everything below that header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework.Exploration;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [SolutionComponent]
  public class RiderUnitTestExplorationResultBrowser : IUnitTestExplorationResultBrowser
  {
    /// <summary>
    /// Scopes both the background task and the main-thread task that OpenResult starts.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly IEditorManager myEditorManager;

    public RiderUnitTestExplorationResultBrowser(Lifetime lifetime, IEditorManager editorManager)
    {
      myLifetime = lifetime;
      myEditorManager = editorManager;
    }

    public void OpenResult(IExplorationResult result)
    {
      ShellLifetimes.StartBackgroundAsync(myLifetime, async () =>
      {
        // The Visitor constructor already writes the introductory lines, so the report starts with
        // them even if the walk adds nothing.
        var visitor = new Visitor();
        result.Accept(visitor);
        // Local time down to the second goes into the name, so successive reports get different
        // files in the temp folder.
        var filename = "FailedUnitTestExploration-" + DateTime.Now.ToString("yyyy-dd-M-HH-mm-ss") + ".txt";
        var filePath = FileSystemDefinition.GetTempPath() / filename;
        // The using block disposes the writer, closing the file before the editor is asked to open
        // it.
        using (var writer = new StreamWriter(filePath.FileAccessPath))
        {
          await writer.WriteAsync(visitor.GetResult());
        }

        // Opening the editor happens on the main thread under a write lock, and only after the
        // text has been written.
        await ShellLifetimes.StartMainWriteAsync(myLifetime, () =>
          myEditorManager.OpenFileAsync(filePath.ToVirtualFileSystemPath(), OpenFileOptions.DefaultActivate));
      });
    }

    /// <summary>
    /// Accumulates the report in myOutput. myIndent is the current indentation, and
    /// myAlreadyPrinted holds the reason keys already written for the current provider block.
    /// </summary>
    public class Visitor : ExplorationResultVisitor
    {
      private int myIndent;
      private readonly StringBuilder myOutput = new StringBuilder();
      private HashSet<string> myAlreadyPrinted = new HashSet<string>();

      /// <summary>
      /// A null or empty message writes a blank line. Otherwise the message is trimmed and split
      /// into lines, and each line is prefixed with myIndent + extraIndent spaces; for example,
      /// myIndent 2, extraIndent 2 and "a\nb" give "    a" and "    b".
      /// </summary>
      private void AppendLine(string message = null, int extraIndent = 0)
      {
        if (string.IsNullOrEmpty(message))
        {
          myOutput.AppendLine();
          return;
        }

        foreach (var line in message.Trim().SplitByNewLine())
        {
          myOutput.Append(new string(' ', myIndent + extraIndent));
          myOutput.AppendLine(line);
        }
      }

      public string GetResult()
      {
        return myOutput.ToString();
      }

      public Visitor()
      {
        AppendLine("Unfortunately, it's impossible to discover unit tests in some of your projects. :(");
        AppendLine("Below you can find the error details for each project.");
        AppendLine();
      }

      /// <summary>
      /// Each Visit override calls the base traversal only for Failed outcomes, so children of
      /// successful nodes are never visited or printed.
      /// </summary>
      public override void VisitResult(IExplorationResult result)
      {
        if (result.Outcome == ExplorationOutcome.Failed)
          base.VisitResult(result);
      }

      public override void VisitProjectResult(ProjectExplorationResult result)
      {
        if (result.Outcome == ExplorationOutcome.Failed)
          base.VisitProjectResult(result);
      }

      public override void VisitTargetFrameworkResult(TargetFrameworkExplorationResult result)
      {
        if (result.Outcome == ExplorationOutcome.Failed)
          base.VisitTargetFrameworkResult(result);
      }

      /// <summary>
      /// Writes the project header, indents the nested output by two spaces, and clears the set of
      /// seen reasons so duplicates are suppressed only within one project block. Afterwards it
      /// restores the indent and ends the block with a blank line.
      /// </summary>
      public override void VisitProviderResult(ProviderExplorationResult result)
      {
        if (result.Outcome != ExplorationOutcome.Failed)
          return;

        AppendLine($"Project: {result.Project.Name} ({result.Output.FullPath})");
        myIndent += 2;
        myAlreadyPrinted.Clear();
        base.VisitProviderResult(result);
        myIndent -= 2;
        AppendLine();
      }

      public override void VisitExplorerResult(ExplorerExplorationResult result)
      {
        if (result.Outcome == ExplorationOutcome.Failed)
          base.VisitExplorerResult(result);
      }

      public override void VisitCachedResult(CachedExplorationResult result)
      {
        if (result.Outcome == ExplorationOutcome.Failed)
          base.VisitCachedResult(result);
      }

      public override void VisitPromisedResult(PromisedExplorationResult result)
      {
        if (result.Outcome == ExplorationOutcome.Failed)
          base.VisitPromisedResult(result);
      }

      public override void VisitReasonDetails(ReasonDetails details)
      {
        // The key combines Message and Details, so the same pair is printed once per provider
        // block while the same message with different details is printed again.
        var key = details.Message + "/" + details.Details;
        if (myAlreadyPrinted.Contains(key))
          return;
        myAlreadyPrinted.Add(key);

        AppendLine("Error: " + details.Message);

        // A Details section is added only when the details contain non-whitespace text.
        if (!string.IsNullOrWhiteSpace(details.Details))
        {
          AppendLine("Details:");
          AppendLine(details.Details, 2);
        }
      }

      public override void VisitExceptionDetails(ExceptionDetails details)
      {
        AppendLine("Exception occurred during exploration.");
        // The exception's full ToString text, including any stack trace, goes two spaces deeper
        // than the current indent.
        AppendLine(details.Exception.ToString(), 2);
      }

      /// <summary>
      /// Detail types without their own override are printed through their ToString text.
      /// </summary>
      public override void VisitDetails(IExplorationDetails details)
      {
        AppendLine(details.ToString());
      }
    }
  }
}
