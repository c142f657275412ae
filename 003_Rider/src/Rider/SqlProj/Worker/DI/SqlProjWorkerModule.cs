/*
 * Registers the worker's services. Startup listeners and reference validation rules are found by
 * scanning the executing assembly. Problem reporting, project storage, validation and factories
 * are shared single instances, while SqlProject and the backend problems reporter are created per
 * resolve. The schema-compare and logging modules are added last.
 */
using Autofac;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Problems;
using Rider.SqlProj.Worker.Projects;
using Rider.SqlProj.Worker.Projects.Factories;
using Rider.SqlProj.Worker.Projects.Problems;
using Rider.SqlProj.Worker.Projects.References.Factories;
using Rider.SqlProj.Worker.Projects.References.Validation.Rules;
using Rider.SqlProj.Worker.Projects.Validation;
using Rider.SqlProj.Worker.SchemaComparison.DI;
using Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes.Description;
using Rider.SqlProj.Worker.Startup;

namespace Rider.SqlProj.Worker.DI;

internal class SqlProjWorkerModule : Module
{
  protected override void Load(ContainerBuilder builder)
  {
    builder.RegisterFromExecutingAssembly<IWorkerInitializedListener>();
    builder.RegisterFromExecutingAssembly<ReferenceValidationRule>();

    builder.RegisterType<ProblemsReporterToFrontend>().SingleInstance();
    
    builder.RegisterType<ObjectDescriptionProvider>().As<IObjectDescriptionProvider>().SingleInstance();
    
    builder.RegisterType<SqlProjectReferencesFactory>().AsSelf().SingleInstance();
    
    // InstancePerDependency creates a new SqlProject and a new backend problems reporter on each
    // resolve, unlike the single instances registered around them.
    builder.RegisterType<SqlProject>().AsSelf().InstancePerDependency();
    builder.RegisterType<SqlProjProblemsReporterToBackend>().AsSelf().InstancePerDependency();
    // One ProjectsStorage instance is exposed both as itself and as IProjectProvider, so lookups
    // through either see the same stored projects.
    builder.RegisterType<ProjectsStorage>().AsSelf().As<IProjectProvider>().SingleInstance();
    builder.RegisterType<ProjectPropertiesValidator>().As<IProjectValidator>().SingleInstance();
    builder.RegisterType<ProjectsFactory>().AsSelf().SingleInstance();
    
    builder.RegisterModule<SchemaCompareModule>();
    // Registering LoggingModule here lets its AttachToComponentRegistration hook the Preparing
    // event of the worker's component registrations.
    builder.RegisterModule<LoggingModule>();
  }
}
