/*
 * Autofac module that wires the worker's services into the container when the module is loaded.
 * Each type registered directly here uses SingleInstance, so all consumers share one projects
 * storage, operations runner, model lock and set of factories.
 */
using Autofac;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Import;
using Rider.Sqlproj.Worker.Operations;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;
using Rider.Sqlproj.Worker.Services;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.DI;

internal class SqlProjWorkerModule : Module
{
  protected override void Load(ContainerBuilder builder)
  {
    // IWorkerInitializedListener implementations are registered by an extension that scans the
    // executing assembly, not by listing them here.
    builder.RegisterFromExecutingAssembly<IWorkerInitializedListener>();

    builder.RegisterType<ProjectsStorage>()
      .SingleInstance();

    builder.RegisterType<OperationsRunner>()
      .SingleInstance();

    builder.RegisterType<SqlProjectModelLock>()
      .SingleInstance();

    builder.RegisterType<SchemaCompareParametersFactory>()
      .SingleInstance();

    builder.RegisterType<OperationsFactory>()
      .SingleInstance();

    builder.RegisterType<DatabaseToProjectImporter>()
      .SingleInstance();

    // As<IDocumentsFlusher>() exposes the type only under its interface, so resolving
    // DocumentsFlusher directly fails; the same holds for the next two registrations.
    builder.RegisterType<DocumentsFlusher>()
      .As<IDocumentsFlusher>()
      .SingleInstance();

    builder.RegisterType<ProjectChangesApplier>()
      .As<IProjectChangesApplier>()
      .SingleInstance();

    builder.RegisterType<ProjectsBuilder>()
      .As<IProjectsBuilder>()
      .SingleInstance();
  }
}
