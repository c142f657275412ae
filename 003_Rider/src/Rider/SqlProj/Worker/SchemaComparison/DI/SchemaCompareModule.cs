/*
 * Declares the Autofac wiring for schema comparison: option managers, the compare session and
 * tree, script generation, and the project-update pipeline. Each registration picks a lifetime.
 * InstancePerDependency gives a new object on every resolve. InstancePerLifetimeScope shares one
 * object within a scope. SingleInstance shares one object across the whole container. The lifetime
 * therefore decides which objects share state: per-scope components are shared by everything
 * resolved in the same scope, while singletons are shared by every scope. Load hands the option
 * and project-update groups to two helpers and registers the rest inline.
 */
using Autofac;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Compare;
using Rider.SqlProj.Worker.SchemaComparison.Options;
using Rider.SqlProj.Worker.SchemaComparison.Options.General;
using Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes;
using Rider.SqlProj.Worker.SchemaComparison.Problems;
using Rider.SqlProj.Worker.SchemaComparison.ScriptsGeneration;
using Rider.SqlProj.Worker.SchemaComparison.Service;
using Rider.SqlProj.Worker.SchemaComparison.Translators;
using Rider.SqlProj.Worker.SchemaComparison.Tree;
using Rider.SqlProj.Worker.SchemaComparison.Update;
using Rider.SqlProj.Worker.SchemaComparison.Update.Applying;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders.Manager;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Provider;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Provider;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Provider;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Provider;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.XML;

namespace Rider.SqlProj.Worker.SchemaComparison.DI
{
  internal class SchemaCompareModule : Module
  {
    /// <summary>
    /// Autofac calls this when the module is registered with a ContainerBuilder; it only adds
    /// registrations and resolves nothing.
    /// </summary>
    protected override void Load(ContainerBuilder builder)
    {
      RegisterOptions(builder);
      RegisterProjectUpdate(builder);
      
      // Registered per dependency, so each consumer gets its own factory instance.
      builder.RegisterType<RdNodeFactory>().AsSelf().InstancePerDependency();
      
      // A fresh session on every resolve; nothing in this module reuses a session.
      builder.RegisterType<SchemaCompareSession>()
             .InstancePerDependency();
      
      // The tree and service are shared by everything resolved within one lifetime scope, so
      // consumers in that scope see the same instances.
      builder.RegisterType<SchemaCompareTree>().InstancePerLifetimeScope();
      builder.RegisterType<SchemaCompareService>().InstancePerLifetimeScope();
      builder.RegisterType<ParticipantsConverter>().AsSelf().InstancePerLifetimeScope();
      builder.RegisterType<DeployScriptTransformer>().AsSelf().InstancePerLifetimeScope();
      builder.RegisterType<DiffEntryScriptGenerator>().AsSelf().InstancePerLifetimeScope();
      
      builder.RegisterType<SchemaCompareSessionErrorReporter>()
             .As<ISchemaCompareSessionErrorReporter>().InstancePerLifetimeScope();
      
      builder.RegisterType<RiderSchemaCompareParticipantForProject>().AsSelf().InstancePerDependency();
      // One excluder for the whole container, shared across all scopes.
      builder.RegisterType<ElementsExcluder>().AsSelf().SingleInstance();
      
      builder.RegisterType<SchemaCompareSessionScopeCreator>()
             .AsSelf().SingleInstance();
      
      // Per scope, so components in one scope receive the same data-model factory.
      builder.RegisterType<SchemaCompareDataModelFactory>()
             .AsSelf()
             .InstancePerLifetimeScope();
      
      builder.RegisterType<RiderSchemaCompareDataModelSerializer>()
             .AsSelf().InstancePerLifetimeScope();

      builder.RegisterType<SchemaCompareProjectParticipantSerializer>()
             .AsSelf().InstancePerLifetimeScope();
    }

    /// <summary>
    /// Both ObjectTypesOptionsManager and GeneralOptionsManager are registered as IOptionsManager.
    /// Resolving IEnumerable&lt;IOptionsManager&gt; yields both, while resolving a single
    /// IOptionsManager gets the one registered last under Autofac's default rule.
    /// </summary>
    private static void RegisterOptions(ContainerBuilder builder)
    {
      // OptionsManager is exposed only as its own type, separate from the IOptionsManager
      // implementations below.
      builder.RegisterType<OptionsManager>()
             .AsSelf().InstancePerLifetimeScope();

      builder.RegisterType<ObjectTypesOptionsManager>()
             .As<IOptionsManager>()
             .InstancePerLifetimeScope();

      builder.RegisterType<GeneralOptionsManager>()
             .As<IOptionsManager>()
             .InstancePerLifetimeScope();

      // The providers and blacklist are container-wide singletons, so one instance serves every
      // scope.
      builder.RegisterType<ObjectTypesForOptionsProvider>()
             .As<IObjectTypesForOptionsProvider>().SingleInstance();

      builder.RegisterType<GeneralPropertyInfoProvider>()
             .As<IGeneralPropertyInfoProvider>().SingleInstance();
      
      builder.RegisterType<GeneralOptionsBlackList>()
             .As<IGeneralOptionsBlackList>().SingleInstance();
    }

    /// <summary>
    /// Wires the project-update pipeline: changes processors and appliers, add, update, remove and
    /// property processors, path providers, and the helpers they use.
    /// </summary>
    private static void RegisterProjectUpdate(ContainerBuilder builder)
    {
      // Each call registers implementations of the given interface found in the running assembly,
      // through an extension from Rider.SqlProj.Worker.Extensions.
      builder.RegisterFromExecutingAssembly<IChangesProcessor>();
      builder.RegisterFromExecutingAssembly<IChangesApplier>();
      
      builder.RegisterFromExecutingAssembly<IRegisteredAddProcessor>();
      builder.RegisterFromExecutingAssembly<IRegisteredUpdatesProcessor>();
      builder.RegisterFromExecutingAssembly<IRegisteredRemoveProcessor>();
      builder.RegisterFromExecutingAssembly<IRegisteredModelPropertyUpdateProcessor>();

      builder.RegisterFromExecutingAssembly<IFilePathProvider>();
      builder.RegisterFromExecutingAssembly<IFileStructureFolder>();
      // One folder manager for the whole container, shared by every update.
      builder.RegisterType<FoldersManager>().AsSelf().SingleInstance();

      builder.RegisterType<PathProviderFactory>().AsSelf().SingleInstance();
      
      // The processor providers are singletons, so any state they hold is shared across all
      // sessions.
      builder.RegisterType<UpdatesProcessorProvider>()
             .As<IUpdatesProcessorProvider>().SingleInstance();

      builder.RegisterType<ModelPropertyProcessorProvider>()
             .As<IModelPropertyProcessorProvider>().SingleInstance();
      
      builder.RegisterType<AddProcessorProvider>()
             .As<IAddProcessorProvider>().SingleInstance();

      builder.RegisterType<RemoveProcessorProvider>()
             .As<IRemoveProcessorProvider>().SingleInstance();
      
      builder.RegisterType<AssemblyInfoRetriever>()
             .AsSelf().SingleInstance();

      builder.RegisterType<XmlSchemaCollectionInfoRetriever>()
             .AsSelf().SingleInstance();
      
      builder.RegisterType<SqlAssemblyReferenceProcessor>()
             .AsSelf().SingleInstance();
      
      builder.RegisterType<XmlSchemaCollectionProcessor>()
             .AsSelf().SingleInstance();
      
      // The general processors are also registered under their own types, so they can be resolved
      // directly as well as through the interfaces above.
      builder.RegisterType<GeneralAddProcessor>().AsSelf().SingleInstance();
      builder.RegisterType<GeneralUpdatesProcessor>().AsSelf().SingleInstance();
      builder.RegisterType<GeneralRemoveProcessor>().AsSelf().SingleInstance();
      builder.RegisterType<GeneralModelPropertyUpdateProcessor>().AsSelf().SingleInstance();

      builder.RegisterType<ByTypePathProvider>().AsSelf().SingleInstance();
      builder.RegisterType<BySchemaPathProvider>().AsSelf().SingleInstance();
      
      // ProcessingState, the updater and the update context are new on each resolve, so separate
      // update runs do not share them.
      builder.RegisterType<ProcessingState>().InstancePerDependency();
      
      builder.RegisterType<RiderProjectUpdater>().InstancePerDependency();
      builder.RegisterType<ProjectUpdateContext>().InstancePerDependency();
    }
  }
}
