/*
 * Rewrites a generated deployment script in place. The SQLCMD batch parser splits it into batches,
 * and the non-blank ones are written back, each followed by GO. Parse errors and thrown exceptions
 * are logged and reported to the session error reporter. In that case the file is left unchanged
 * and the result is a failed ScriptTransformationResult; otherwise the result carries the same
 * path.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using JetBrains.Diagnostics;
using JetBrains.Util;
using Microsoft.Data.Tools.Schema.Sql.BatchParser;
using Microsoft.Data.Tools.Schema.Sql.Common.ExecutionEngine;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.Resources;
using Rider.SqlProj.Worker.SchemaComparison.Problems;

namespace Rider.SqlProj.Worker.SchemaComparison.ScriptsGeneration;

/// <summary>
/// Success is derived from whether a path is present. Failure() is therefore the null-path case,
/// and reading PathToModifiedScript on it throws.
/// </summary>
internal readonly struct ScriptTransformationResult
{
  private readonly string? myPathToModifiedScript;

  [MemberNotNullWhen(true, nameof(myPathToModifiedScript))]
  public bool IsSuccess { get; }

  public string PathToModifiedScript => IsSuccess
    ? myPathToModifiedScript!
    : throw new Exception("Script transformation failed, result is not available");

  private ScriptTransformationResult(string? pathToModifiedScript)
  {
    myPathToModifiedScript = pathToModifiedScript;
    IsSuccess = pathToModifiedScript != null;
  }

  public static ScriptTransformationResult Success(string? pathToModifiedScript)
  {
    return new ScriptTransformationResult(pathToModifiedScript);
  }

  public static ScriptTransformationResult Failure() => new(null);
}

internal class DeployScriptTransformer
{
  private readonly ILog myLogger;
  private readonly ISchemaCompareSessionErrorReporter myErrorReporter;

  public DeployScriptTransformer(ILog logger, ISchemaCompareSessionErrorReporter errorReporter)
  {
    myLogger = logger;
    myErrorReporter = errorReporter;
  }

  public ScriptTransformationResult Transform(string pathToScript)
  {
    var script = File.ReadAllText(pathToScript);
    var errorOccured = false;
    var scriptBuilder = new StringBuilder();
    try
    {
      var sqlBatchParser = new BatchParserSqlCmd
      {
        // Executes on each batch separate by GO.
        Execute = (string batchScript, int num, int lineNumber) =>
        {
          // Whitespace-only batches, such as the empty text between two consecutive GO lines, are
          // dropped, and each kept batch gets its own GO terminator.
          if (!StringUtil.IsNullOrWhitespace(batchScript))
          {
            scriptBuilder.Append(batchScript);
            scriptBuilder.AppendLine("GO");
          }

          return true;
        },

        // We need to catch errors that have to do with parsing and not write the transformed script.
        ErrorMessage = (string message, ScriptMessageType messageType) =>
        {
          // Only errors and fatal errors fail the transformation, and other message types are
          // ignored. The flag is captured by this closure and read after Parse returns.
          if (messageType is ScriptMessageType.FatalError or ScriptMessageType.Error)
          {
            myErrorReporter.AddError(Strings.SqlProj_DeploymentScriptTransformationError,
              SchemaCompareErrorCategory.ScriptGeneration);
            myLogger.Error(message);
            errorOccured = true;
          }
        },

        StartingLine = 0
      };

      // SQLCMD syntax recognition is on and unresolved variables throw, so that kind of failure
      // ends up in the catch below.
      var parser = new Parser(sqlBatchParser, sqlBatchParser, new StringReader(script), "Deployment Script");
      parser.SetRecognizeSqlCmdSyntax(true);
      parser.ThrowOnUnresolvedVariable = true;
      parser.Parse();

      // The file is rewritten only when no error was reported, so a failed run leaves the original
      // script on disk.
      if (!errorOccured)
        File.WriteAllText(pathToScript, scriptBuilder.ToString(), Encoding.UTF8);
    }
    catch (Exception e)
    {
      myLogger.Error(e, "Error during deployment script transformation");
      myErrorReporter.AddError(Strings.SqlProj_DeploymentScriptTransformationError,
        SchemaCompareErrorCategory.ScriptGeneration);
      errorOccured = true;
    }

    // On success the returned path is the input path, since the script was overwritten in place.
    return errorOccured ? ScriptTransformationResult.Failure() : ScriptTransformationResult.Success(pathToScript);
  }
}
