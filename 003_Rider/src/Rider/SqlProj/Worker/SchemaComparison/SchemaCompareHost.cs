/*
 * Links schema comparison sessions opened by the frontend to the worker. Once the worker is
 * initialized, it watches the frontend's session collection and creates a scope for each session,
 * tied to that session's lifetime. It then reports success or failure through the session's
 * initialization result.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison;
using Rider.SqlProj.Worker.Startup;
using Rider.SqlProj.Worker.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.Collections.Viewable;
using Rider.SqlProj.Worker.Exceptions;
using System;
using Rider.SqlProj.Worker.Resources;
using JetBrains.Lifetimes;
using Rider.SqlProj.Worker.Extensions;

namespace Rider.SqlProj.Worker.SchemaComparison
{
  [UsedImplicitly]
  internal class SchemaCompareHost : IWorkerInitializedListener
  {
    private readonly ILog myLog;
    private readonly SchemaCompareSessionScopeCreator mySchemaCompareSessionScopeCreator;

    public SchemaCompareHost(ILog log, SchemaCompareSessionScopeCreator schemaCompareSessionScopeCreator)
    {
      myLog = log;
      mySchemaCompareSessionScopeCreator = schemaCompareSessionScopeCreator;
      // Model schema initialization runs once, at construction, before any session scope can be
      // created.
      SqlSchemaModel.InitializeModelSchema();
    }

    public void WorkerInitialized(RdModels rdModels)
    {
      var lifetime = rdModels.Frontend.Lifetime;
      
      rdModels.Frontend.InvokeOrQueueIfAlive(() => 
      {
        // View calls CreateScope for each session already present or added later. The lifetime it
        // passes ends when that session is removed or the frontend lifetime ends.
        rdModels.Frontend.Model.Sessions.View(lifetime, CreateScope); 
      });
    }

    private void CreateScope(Lifetime sessionLifetime, int id, RdSchemaCompareSession rdSession)
    {
      try 
      {
        mySchemaCompareSessionScopeCreator.CreateScope(sessionLifetime, rdSession);

        rdSession.InitializationResult.SetValue(new RdSchemaCompareSessionInitializationSuccess());
      }
      catch (SqlProjectException e)
      {
        // A project error carries a message meant for the user and is passed on unchanged. Any
        // other exception is logged and replaced by a generic hint to check that the scmp file is
        // well formed.
        rdSession.InitializationResult.SetValue(new RdSchemaCompareSessionInitializationFailed(e.Message));
      }
      catch (Exception e)
      {
        myLog.Error(e, "Error during scope creation for schema comparison");
        rdSession.InitializationResult.SetValue(new RdSchemaCompareSessionInitializationFailed(Strings.SqlProj_CheckScmpProperlyFormed));
      }
    }
  }
}
