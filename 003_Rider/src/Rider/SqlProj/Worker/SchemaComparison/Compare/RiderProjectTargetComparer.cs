/*
 * Runs one schema comparison between the source and target models held by the compare context and
 * stores the result for later grouping. Compare clears any earlier result first. When the source
 * is a live database, it then applies that database's property overrides and may import its
 * server-level model. Next it builds a model comparer from the schema provider, runs it, and on
 * success publishes both the result and a grouping generator that uses
 * RiderProjectSchemaDiffGenerator. Failures are turned into a data-model error and a log entry
 * instead of propagating, and the method returns false.
 */
using System;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.Deployment;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.Resources;

namespace Rider.SqlProj.Worker.SchemaComparison.Compare
{
  internal class RiderProjectTargetComparer : TargetComparer
  {
    private readonly ILog myLogger;
    /// <summary>
    /// Source and target models are read once, when the object is built, and every later Compare
    /// call reuses them.
    /// </summary>
    private readonly SqlSchemaModel mySourceModel; 
    private readonly SqlSchemaModel myTargetModel;
    private readonly SqlModelComparerConfiguration myComparerConfiguration; 
    
    public RiderProjectTargetComparer(SchemaCompareContext context) : base(context)
    {
      myLogger = JetBrains.Util.Logging.Logger.GetLogger<RiderProjectTargetComparer>();
      
      mySourceModel = context.DataModel.Source.SchemaModel;
      myTargetModel = context.DataModel.Target.SchemaModel;
      
      // The cast throws InvalidCastException if the data model carries any other configuration
      // type.
      myComparerConfiguration = (SqlModelComparerConfiguration) context.DataModel.ModelComparerConfiguration;
    }
    
    public override bool Compare()
    {
      try
      {
        // Clears the previous comparison so stale results cannot survive a failed or cancelled
        // run.
        _context.DataModel.CleanUpComparison();
        
        if (_context.DataModel.Source is SchemaCompareParticipantForDatabase source)
          ProcessDatabaseSource(source);

        var schemaModelComparer = _context.DataModel.DatabaseSchemaProvider.GetServiceConstructor<SqlModelComparerConstructor>()
                                          .ConstructService();
        
        // The comparer is told which sides are live databases; this depends on the participant
        // type, not on the models.
        myComparerConfiguration.IsSourceDatabase = _context.DataModel.Source is SchemaCompareParticipantForDatabase;
        myComparerConfiguration.IsTargetDatabase = _context.DataModel.Target is SchemaCompareParticipantForDatabase;
        
        var comparisonResult = schemaModelComparer.Compare(
          mySourceModel,
          myTargetModel,
          myComparerConfiguration
        );

        base.ThrowIfCancellationRequested();

        // A null result is reported as false without touching ComparisonResult or
        // GroupingGenerator.
        if (comparisonResult == null) 
          return false;

        _context.DataModel.ComparisonResult = comparisonResult;
        _context.DataModel.GroupingGenerator = new SchemaCompareGroupingGenerator(new RiderProjectSchemaDiffGenerator(_context.DataModel));
        return true;
      }
      catch (Exception ex)
      {
        // Callers get a generic localized message; the exception itself goes only to the log.
        var dataSchemaError = 
          new DataSchemaError(Strings.SqlProj_UnexpectedErrorOnCompare, ErrorSeverity.Error);
        
        _context.DataModel.Errors.Add(dataSchemaError, _context.ErrorCategory);
        LogEx.Error(myLogger, ex, "Error on compare");
        
        return false;
      }
    }
    
    private void ProcessDatabaseSource(SchemaCompareParticipantForDatabase source)
    {
      base.ThrowIfCancellationRequested();
      // Overrides are applied before the comparison, so they affect both models as they are
      // compared; the false argument is passed as given.
      SqlDeployment.AddPropertyOverrides(
        source.ConnectionFactory,
        source.DatabaseName,
        myTargetModel,
        mySourceModel,
        myComparerConfiguration,
        false,
        _context.DataModel.DatabaseSchemaProvider.ServerFeatures
      );
      
      var existingElements = myTargetModel.GetElements<SqlServerOptions>(ModelElementQueryFilter.Internal);
      
      // The server model is imported only when the target has exactly one internal
      // SqlServerOptions element (a null query result or any other count skips it) and the source
      // is not master.
      if (existingElements is { Count: 1 } && !IsMasterDatabase(source))
      {
        base.ThrowIfCancellationRequested();

        SqlDeployment.ImportServerModel(
          mySourceModel,
          source.ConnectionFactory
        );
      }
    }
    
    /// <summary>
    /// Matches regardless of case, so "Master" or "MASTER" also count as master.
    /// </summary>
    private static bool IsMasterDatabase(ISchemaCompareParticipant source) 
      => string.Equals("master", source.DatabaseName, StringComparison.OrdinalIgnoreCase);
  }
}
