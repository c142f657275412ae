/*
 * Represents a SQL project as one side of a schema comparison. The project is held by Guid through
 * WeakSqlProject, and its state is captured in a snapshot. Populate takes a fresh snapshot only
 * when IsStale reports one is needed. It then sets the database name, the SQLCMD variable bindings
 * and the schema model from that snapshot. GetTargetUpdater reads project properties from the same
 * snapshot, so a successful Populate must come before it. Reset and any failed population clear
 * the snapshot, which makes the next IsStale return true.
 */
using System;
using System.Threading;
using System.Xml;
using JetBrains.Application.I18n;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.Exceptions;
using Rider.SqlProj.Worker.Projects;
using Rider.SqlProj.Worker.Resources;
using Rider.SqlProj.Worker.SchemaComparison.Update;

namespace Rider.SqlProj.Worker.SchemaComparison.Compare
{
    internal class RiderSchemaCompareParticipantForProject : SchemaCompareParticipant
    {
        /// <summary>
        /// Lets SchemaCompareProjectParticipantSerializer rebuild a participant from only a Guid
        /// and a name.
        /// </summary>
        public delegate RiderSchemaCompareParticipantForProject Factory(Guid projectGuid, string name);
        
        
        private readonly RiderProjectUpdater.Factory myRiderProjectUpdaterFactory;
        private readonly ILog myLogger;
        private readonly WeakSqlProject myWeakSqlProject;
        /// <summary>
        /// Null means the participant has not been populated, or its last population failed or was
        /// reset.
        /// </summary>
        private SqlProjectSnapshot? mySqlProjectSnapshot;

        public Guid ProjectGuid { get; }
        public override bool CanAddUndeployableObjects => true;
        public override string ParticipantTypeName => "Rider project";

        public RiderSchemaCompareParticipantForProject(Guid projectGuid, string name,
            RiderProjectUpdater.Factory riderProjectUpdaterFactory, IProjectProvider projectProvider, ILog logger)
        {
            myLogger = logger;
            myRiderProjectUpdaterFactory = riderProjectUpdaterFactory;
            ProjectGuid = projectGuid;
            myWeakSqlProject = new WeakSqlProject(projectProvider, projectGuid);
            // With these flags the participant can be updated as a target, but it cannot generate
            // a script or apply refactorings.
            CanContainServerScopedElements = true;
            PreservesVariableBindings = true;
            CanApplyRefactorings = false;
            CanGenerateScript = false;
            CanUpdateTarget = true;
            Name = name;
        }

        /// <summary>
        /// Validation only checks that the project can still be found and reports itself valid.
        /// </summary>
        protected override bool OnValidate(ErrorManager errorManager, CancellationToken cancelToken)
        {
            return myWeakSqlProject.IsProjectValid();
        }
        
        public override bool Populate(ErrorManager errorManager, CancellationToken cancellationToken)
        {
            try
            {
                // Population is skipped while the existing snapshot is still current.
                if (!IsStale())
                {
                    return true;
                }
                PopulationConfigChanged = false;
                mySqlProjectSnapshot = myWeakSqlProject.GetSnapshot();
                // A null snapshot means the project could not be found. In that case false is
                // returned without adding any error.
                if (mySqlProjectSnapshot is null)
                {
                    return false;
                }
                // Cancellation is checked after the snapshot is taken but before names, bindings
                // and the model are changed. The catch then clears the snapshot.
                cancellationToken.ThrowIfCancellationRequested(); // throw if was cancelled

                UpdateNames();
                UpdateVariableBindings(errorManager);
                SchemaModel = mySqlProjectSnapshot.ClonedModel;

                // When server-scoped objects are not wanted, they are removed from the model that
                // was just assigned.
                if (!PopulateServerScopedObjects)
                {
                    RemoveServerScopedObjects(SchemaModel);
                }
                return true;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                var error = new DataSchemaError(Strings.SqlProj_UnexpectedErrorOnProjectModelPopulation, ErrorSeverity.Error);
                errorManager.Add(error, SchemaCompareErrorCategory.DataPopulation);
                myLogger.Error(e, "Error during model population");
            }
            // Both catch paths end here. Cancellation is swallowed silently, while any other
            // exception adds a population error and is logged. Either way the cleared snapshot
            // makes the next IsStale return true, so population is retried.
            mySqlProjectSnapshot = null;
            return false;
        }
        
        public override void SerializeToXML(XmlNode parent)
        {
            SchemaCompareProjectParticipantSerializer.Serialize(parent, this);
        }

        public override bool IsStale()
        {
            // The participant is stale if the base class says so, if there is no snapshot, or if
            // the project reports the snapshot outdated. A project that can no longer be found
            // also counts as stale.
            return base.IsStale() || mySqlProjectSnapshot is null || myWeakSqlProject.IsSnapshotStale(mySqlProjectSnapshot);
        }

        public override TargetComparer GetTargetComparer(SchemaCompareContext context)
        {
            return new RiderProjectTargetComparer(context);
        }

        public override TargetUpdater GetTargetUpdater(SchemaCompareContext context)
        {
            // The null-forgiving operator assumes that Populate has succeeded. After Reset or a
            // failed population, the snapshot here is null.
            var defaultDirectoryForScripts = mySqlProjectSnapshot!.GetProjectProperty("DefaultFileStructure");
            var includeSchemaNameInFileNames = mySqlProjectSnapshot.GetProjectPropertyAsBool("IncludeSchemaNameInFileName");
            // The updater gets the project file's directory, the DefaultFileStructure property and
            // the IncludeSchemaNameInFileName flag.
            var projectUpdateConfiguration = new ProjectUpdateConfiguration(
                System.IO.Path.GetDirectoryName(mySqlProjectSnapshot.ProjectFilePath), defaultDirectoryForScripts, includeSchemaNameInFileNames);
                
            return myRiderProjectUpdaterFactory(myWeakSqlProject, mySqlProjectSnapshot, context, projectUpdateConfiguration);
        }

        /// <summary>
        /// Clearing the snapshot makes the next IsStale return true, so the participant repopulates
        /// from the project.
        /// </summary>
        public override void Reset()
        {
            Validated = false;
            VariableBindings.Clear();
            Refactorings.Clear();
            mySqlProjectSnapshot = null;
        }

        private void UpdateNames()
        {
            var databaseName = mySqlProjectSnapshot!.GetProjectProperty("TargetDatabase");
            // A missing or empty TargetDatabase falls back to "master". For example, "" becomes
            // "master", while "Sales" stays "Sales".
            DatabaseName = string.IsNullOrEmpty(databaseName) ? "master" : databaseName;
        }

        private void UpdateVariableBindings(ErrorManager errorManager)
        {
            VariableBindings.Clear();
            var variables = mySqlProjectSnapshot!.SqlCmdVariables;
            // If a key repeats, the first value is kept and each later occurrence only adds a
            // warning. For example, A=1, B=2, A=3 gives bindings A=1 and B=2 plus one warning for
            // A.
            foreach (var (key, value) in variables)
            {
                if (VariableBindings.ContainsKey(key))
                {
                    var error = new DataSchemaError(Strings.SqlProj_VariableAlreadyExists.Format(key),
                        ErrorSeverity.Warning);
                    errorManager.Add(error, ErrorManager.DefaultCategory);
                }
                else
                {
                    VariableBindings[key] = value;
                }
            }
        }
    }
}
