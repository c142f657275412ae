/*
 * Builds an Autofac child scope for one schema comparison session and ties its disposal to the
 * session lifetime. CreateScope opens a scope that holds the session's lifetime, id and protocol
 * session, plus one data model built by a factory. Resolving that model fills the protocol
 * session's grouping, visibility, inclusion, participants and status from it. Only then is the
 * session object resolved and returned.
 */
using Autofac;
using Autofac.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Translators;

namespace Rider.SqlProj.Worker.SchemaComparison;

internal class SchemaCompareSessionScopeCreator
{
  private readonly ILifetimeScope myContainer;

  public SchemaCompareSessionScopeCreator(ILifetimeScope container)
  {
    myContainer = container;
  }

  public SchemaCompareSession CreateScope(Lifetime sessionLifetime, RdSchemaCompareSession rdSession)
  {
    // Declared before the termination handler so the closure reads the variable when it runs. The
    // scope assigned two lines below is the one disposed when the session ends, and the null check
    // covers a handler that runs before the assignment.
    ILifetimeScope innerScope = null;
    sessionLifetime.OnTermination(() => { innerScope?.Dispose(); });
    innerScope = CreateScopeForSession(sessionLifetime, rdSession, myContainer);
    // Resolved only for its side effect: the factory runs CreateDataModel, which fills rdSession,
    // so the protocol side is ready before the session object is built.
    innerScope.Resolve<SchemaCompareDataModel>();
    return innerScope.Resolve<SchemaCompareSession>();
  }

  private static ILifetimeScope CreateScopeForSession(Lifetime sessionLifetime, RdSchemaCompareSession rdSession,
    ILifetimeScope outerScope)
  {
    return outerScope.BeginLifetimeScope(containerBuilder =>
    {
      // SingleInstance builds the model once per child scope, so every resolve in this session
      // shares it and the rdSession setup runs once.
      containerBuilder
        .Register(context => CreateDataModel(context, rdSession))
        .As<SchemaCompareDataModel>()
        .SingleInstance();
      containerBuilder.RegisterInstance(new SchemaCompareSessionLifetime(sessionLifetime));
      containerBuilder.RegisterInstance(new SchemaCompareSessionId(rdSession.SessionId));
      containerBuilder.RegisterInstance(rdSession);
    });
  }

  private static SchemaCompareDataModel CreateDataModel(IComponentContext componentContext, RdSchemaCompareSession rdSession)
  {
    var schemaCompareDataModelFactory = componentContext.Resolve<SchemaCompareDataModelFactory>();
    var schemaCompareDataModel = schemaCompareDataModelFactory.Create(rdSession.SessionSource);
    PrepareRdSchemaCompareSession(schemaCompareDataModel, rdSession);
    return schemaCompareDataModel;
  }

  private static void PrepareRdSchemaCompareSession(SchemaCompareDataModel schemaCompareDataModel,
    RdSchemaCompareSession rdSession)
  {
    var grouping = new RdGrouping { Current = { Value = SchemaDiffInclusionStateTranslator.ToRd(schemaCompareDataModel.GroupBy) } };
    var visibility = new RdVisibility
    {
      VisibilityOfEqualObjects = { Value = schemaCompareDataModel.AreEqualObjectsVisible() },
      VisibilityOfUnsupportedObjects = { Value = schemaCompareDataModel.AreUnsupportedObjectsVisible() }
    };
    var inclusion = new RdInclusion();
    var participants = new RdParticipants
    {
      Source = { Value = schemaCompareDataModel.Source is { } source ? ParticipantsTranslator.ToRd(source) : null },
      Target = { Value = schemaCompareDataModel.Target is { } target ? ParticipantsTranslator.ToRd(target) : null }
    };
    rdSession.Grouping.SetValue(grouping);
    rdSession.Visibility.SetValue(visibility);
    rdSession.Inclusion.SetValue(inclusion);
    rdSession.Participants.SetValue(participants);
    rdSession.Status.Value = RdSchemaCompareOperationResultFlags.Success;
    rdSession.SyncModels(schemaCompareDataModel);
  }
}
