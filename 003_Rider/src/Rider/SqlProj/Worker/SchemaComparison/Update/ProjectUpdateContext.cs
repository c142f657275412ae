/*
 * Bundles what change processors and appliers need while they write a comparison result into a SQL
 * project: the target schema model, the project snapshot, the update settings, a script generator
 * and a cancellation token. The constructor picks a file path provider by the configured file
 * structure. As its last step it runs the elements excluder, which changes the shared comparison
 * result in place. Every later read of the add, change and drop sets therefore sees them without
 * excluded elements and their descendants. Errors go into the data model, and log calls pass
 * straight to the logger.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.Exceptions;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Projects;
using Rider.SqlProj.Worker.Resources;
using Rider.SqlProj.Worker.SchemaComparison.Compare;
using Rider.SqlProj.Worker.SchemaComparison.Update.Applying;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils;
using JetBrains;

namespace Rider.SqlProj.Worker.SchemaComparison.Update;

internal class ProjectUpdateContext
{
  private readonly ModelComparisonResult myComparisonResult;
  private readonly SchemaCompareContext mySchemaCompareContext;
  private readonly ILog myLogger;
  private readonly IFilePathProvider myFilePathProvider;

  public ProjectUpdateContext(SchemaCompareContext schemaCompareContext, SqlProjectSnapshot snapshot,
    ProjectUpdateConfiguration projectUpdateConfiguration, ILog logger,
    PathProviderFactory pathProviderFactory, ElementsExcluder elementsExcluder)
  {
    var comparisonResult = schemaCompareContext.DataModel.ComparisonResult;

    Target = schemaCompareContext.DataModel.Target.SchemaModel;
    Snapshot = snapshot;
    ProjectUpdateConfiguration = projectUpdateConfiguration;
    myFilePathProvider = pathProviderFactory.GetProvider(projectUpdateConfiguration.FileStructure);
    // The target is cast to DataSchemaModel to reach its schema provider; a target that is not a
    // DataSchemaModel makes the constructor throw here.
    ScriptGenerator = new ScriptGenerator(((DataSchemaModel)Target).DatabaseSchemaProvider);
    myComparisonResult = comparisonResult;
    mySchemaCompareContext = schemaCompareContext;
    myLogger = logger;
    CancellationToken = schemaCompareContext.CancellationSource.Token;
    // Runs last and mutates the comparison result in place, so exclusions hold before any Get call
    // and for anything else sharing the same data model.
    elementsExcluder.ExcludeElements(schemaCompareContext);
  }

  public ScriptGenerator ScriptGenerator { get; }

  public SqlSchemaModel Target { get; }
  public SqlProjectSnapshot Snapshot { get; }
  public ProjectUpdateConfiguration ProjectUpdateConfiguration { get; }
  public CancellationToken CancellationToken { get; }

  public ModelComparisonChangeDefinition GetChangeDefinition(IModelElement modelElement)
  {
    // GetValueSafe yields the default, null, for an element with no change entry instead of
    // throwing like the indexer.
    return myComparisonResult.ElementsChanged.GetValueSafe(modelElement);
  }

  public IDictionary<IModelElement, ModelComparisonChangeDefinition> GetChangedElements()
  {
    return myComparisonResult.ElementsChanged;
  }

  public IEnumerable<IModelElement> GetElementsToRemove()
  {
    return myComparisonResult.ElementsToDrop;
  }

  public IEnumerable<IModelElement> GetElementsToAdd()
  {
    return myComparisonResult.ElementsToAdd;
  }

  public string GetPath(IModelElement modelElement)
  {
    // The provider gives a path for the configured layout; Path.Combine returns that path
    // unchanged if it is already rooted.
    return Path.Combine(ProjectUpdateConfiguration.ProjectFolder, myFilePathProvider.GetPath(modelElement));
  }

  public void LogElementRejected(IModelElement element, ElementRejectedReason rejectedReason)
  {
    myLogger.LogElementRejected(element, rejectedReason);
  }

  public void LogElementRejectedByParent(IModelElement parent, IModelElement child, ElementRejectedByParentReason rejectedReason)
  {
    myLogger.LogElementRejectedByParent(parent, child, rejectedReason);
  }

  public void LogProjectChange(IModelElement element, IProjectChange projectChange)
  {
    myLogger.LogProjectChange(element, projectChange);
  }

  public void AddError(DataSchemaError error)
  {
    // Filed under the compare context's error category, the same one the updater uses for its own
    // errors.
    mySchemaCompareContext.DataModel.Errors.Add(error, mySchemaCompareContext.ErrorCategory);
  }

  /// <summary>
  /// Autofac delegate factory: callers pass these three arguments, and the container supplies the
  /// logger, path provider factory and excluder.
  /// </summary>
  public delegate ProjectUpdateContext Factory(SchemaCompareContext schemaCompareContext, SqlProjectSnapshot snapshot,
    ProjectUpdateConfiguration projectUpdateConfiguration);
}
