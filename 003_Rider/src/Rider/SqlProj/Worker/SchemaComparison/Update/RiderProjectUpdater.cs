/*
 * Writes the selected schema comparison differences into a SQL project rather than into a
 * database. The constructor builds the project update context, which already strips excluded
 * elements from the comparison result. UpdateTarget first checks that no included element belongs
 * to an excluded schema. It then runs every changes processor over one shared processing state,
 * and every changes applier turns that state into file, reference, XML schema and property
 * changes. Those changes go to the project in one batch. Failures become data model errors and a
 * false result rather than exceptions, and script generation is refused.
 */
using System;
using System.Collections.Generic;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.Exceptions;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Resources;
using Rider.SqlProj.Worker.SchemaComparison.Compare;
using Rider.SqlProj.Worker.SchemaComparison.Update.Applying;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;

namespace Rider.SqlProj.Worker.SchemaComparison.Update;

internal class RiderProjectUpdater : TargetUpdater
{
  private readonly WeakSqlProject myWeakSqlProject;
  private readonly ILog myLogger;
  private readonly IEnumerable<IChangesProcessor> myChangesProcessors;
  private readonly IEnumerable<IChangesApplier> myChangesAppliers;
  private readonly ProcessingState.Factory myProcessingStateFactory;
  private readonly ProjectUpdateContext myProjectUpdateContext;

  public delegate RiderProjectUpdater Factory(WeakSqlProject weakSqlProject,
    Projects.SqlProjectSnapshot snapshot, SchemaCompareContext compareContext,
    ProjectUpdateConfiguration projectUpdateConfiguration);

  public RiderProjectUpdater(WeakSqlProject weakSqlProject, Projects.SqlProjectSnapshot snapshot,
    SchemaCompareContext compareContext, ProjectUpdateConfiguration projectUpdateConfiguration,
    ILog logger, IEnumerable<IChangesProcessor> changesProcessors, IEnumerable<IChangesApplier> changesAppliers,
    ProjectUpdateContext.Factory projectUpdateContextFactory, ProcessingState.Factory processingStateFactory) : base(
    compareContext)
  {
    myWeakSqlProject = weakSqlProject;
    myLogger = logger;
    myChangesProcessors = changesProcessors;
    myChangesAppliers = changesAppliers;
    myProcessingStateFactory = processingStateFactory;

    // Built here rather than in UpdateTarget, so elements are excluded from the comparison result
    // as soon as the updater is created.
    myProjectUpdateContext = projectUpdateContextFactory(compareContext, snapshot, projectUpdateConfiguration);
  }

  public override bool UpdateTarget()
  {
    try
    {
      // Validation has already added its errors to the data model, so returning false is all that
      // remains.
      if (!AreSelectedObjectsValidForTargetUpdate())
      {
        return false;
      }
      // All processors finish before any applier starts. Both groups run in the order the
      // container enumerates them and share this one state object.
      var processingState = myProcessingStateFactory();
      foreach (var changesProcessor in myChangesProcessors)
      {
        changesProcessor.Process(myProjectUpdateContext, processingState);
      }

      // One results object collects the output of every applier, so later appliers add to what
      // earlier ones produced.
      var applyResults = new ApplyResults();
      foreach (var changesApplier in myChangesAppliers)
      {
        changesApplier.ApplyChanges(myProjectUpdateContext, processingState, applyResults);
      }

      var sendingDataSchemaError = SendChangesToBackend(applyResults);
      if (sendingDataSchemaError == null)
      {
        return true;
      }

      AddErrorToDataModel(sendingDataSchemaError);
      return false;
    }
    catch (OperationCanceledException)
    {
      // Cancellation ends the update with false and adds no error.
      return false;
    }
    catch (Exception exception)
    {
      // Any other exception becomes a generic data model error, and the full exception goes to the
      // log.
      var error = new DataSchemaError("Unexpected problem occured during target update", ErrorSeverity.Error);
      _context.DataModel.Errors.Add(error, _context.ErrorCategory);
      myLogger.Error(exception, error.Message);
      return false;
    }
  }

  public override bool GenerateScript()
  {
    // Projects support only direct updates, so this always throws.
    throw new InvalidOperationException("Can't generate script for project");
  }

  private DataSchemaError SendChangesToBackend(ApplyResults applyResults)
  {
    var sqlProjectChanges = new RdSqlProjectChanges(applyResults.FilesChanges, applyResults.ReferencesChanges,
      applyResults.XmlSchemasChanges, applyResults.PropertiesChanges);
    // Checked after the change set is built and before the project is touched. It sits outside the
    // try, so the exception reaches UpdateTarget, which returns false.
    _context.CancellationSource.Token.ThrowIfCancellationRequested();
    try
    {
      // Success maps to null and a failure to an error carrying its message. Any other result
      // falls out of the switch and also returns null, which UpdateTarget treats as success.
      switch (myWeakSqlProject.ApplyChanges(sqlProjectChanges))
      {
        case RdSqlProjectUpdateSuccess:
          return null;
        case RdSqlProjectUpdateFailure rdSqlProjectUpdateFailure:
          return new DataSchemaError(rdSqlProjectUpdateFailure.Error, ErrorSeverity.Error);
      }
    }
    catch (SqlProjectException sqlProjectException)
    {
      // Project exceptions show their own message; any other exception is logged and replaced with
      // a localized generic message.
      return new DataSchemaError(sqlProjectException.Message, ErrorSeverity.Error);
    }
    catch (Exception exception)
    {
      myLogger.Error(exception, "Error during project update");
      return new DataSchemaError(Strings.SqlProj_UnexpectedErrorOnProjectUpdate, ErrorSeverity.Error);
    }

    return null;
  }

  private void AddErrorToDataModel(DataSchemaError error)
  {
    _context.DataModel.Errors.Add(error, _context.ErrorCategory);
  }

  private bool AreSelectedObjectsValidForTargetUpdate()
  {
    var result = true;
    // No early exit, so every problem is recorded in one pass.
    foreach (var dataSchemaError in CheckParentSchemaIncluded(_context.DataModel))
    {
      result = false;
      _context.DataModel.Errors.Add(dataSchemaError, _context.ErrorCategory);
    }

    return result;
  }

  private static IEnumerable<DataSchemaError> CheckParentSchemaIncluded(SchemaCompareDataModel dataModel)
  {
    var changedSourceElements = dataModel.GetIncludedSourceElements();
    var excludedModelElements = dataModel.Options.ExcludedModelElements;
    // Lazy, and yields one error per included element rather than per schema. For example, three
    // included children of one excluded schema produce three identical errors.
    foreach (var sourceElement in changedSourceElements)
    {
      if (sourceElement.GetOwner() is SqlSchema schema &&
          excludedModelElements.Contains(schema))
      {
        var name = schema.GetName();
        yield return new DataSchemaError("Schema '" + name + "' is not selected, the children objects of that schema will not be updated",
          ErrorSeverity.Error);
      }
    }
  }
}
