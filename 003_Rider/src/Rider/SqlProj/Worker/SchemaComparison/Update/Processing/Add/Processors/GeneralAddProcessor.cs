/*
 * Turns a newly added schema element into file changes recorded on ProcessingState, and logs each
 * change on the context. An element added on its own gets a new script file named after it. A
 * child is appended either to the script queued earlier for its new parent or to the existing
 * source file of the parent's counterpart in the target model. AddToFile lets subclasses gather
 * elements into one shared file. It appends to the file on disk if there is one, else to a file
 * already queued, and otherwise queues the file for creation.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.Utilities.Sql.Common;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Microsoft.Data.Tools.Sql.DesignServices;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class GeneralAddProcessor : AddProcessor
{
    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    )
    {
        // The script is generated before the path is worked out; the file name comes from
        // GetFileName and the folder from context.GetPath.
        var contents = context.ScriptGenerator.Generate(element);

        var location = context.GetPath(element);
        var fileName = GetFileName(element, context.ProjectUpdateConfiguration.IncludeSchemaNameInFileName);

        var path = SqlFileUtils.CreateUniqueTwoPartFilename(System.IO.Path.Combine(location, fileName));

        CreateFile change = processingState.CreateFile(element, path, contents);
        context.LogProjectChange(element, change);
        return true;
    }


    /// <summary>
    /// Two destinations are tried in order: a file queued in this run for a new parent, then the
    /// parent's source file in the target model. A child of a new parent therefore never touches
    /// the target's files.
    /// </summary>
    protected override bool DoProcessChild(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement me,
        IModelElement child
    )
    {
        // Scenario: new table not yet added to project is being processed and child is, for example, its
        // primary key, new script for the table is available and thus the addition of the primary key
        // can be appended there 
        if (processingState.TryGetPathOfAddedElement(me, out string createdFilePath))
        {
            string contents = context.ScriptGenerator.Generate(child);
            var change = processingState.AppendToNotYetCreatedFile(child, createdFilePath, contents);
            context.LogProjectChange(child, change);
            return true;
        }


        // Scenario: new constraint of the table
        // Should be added to the file where the table being modified is contained.
        var counterpart = FindCounterpartInTarget(me, context.Target);
        // The counterpart's PrimarySource.SourceName is the file the child's script is appended
        // to.
        if (counterpart != null)
        {
            string contents = context.ScriptGenerator.Generate(child);
            AppendToExistingFile change = processingState.AppendToExistingFile(
                child,
                counterpart.PrimarySource.SourceName,
                contents
            );
            context.LogProjectChange(child, change);

            return true;
        }


        // The child is rejected when there is neither a queued file for the parent nor a target
        // counterpart.
        context.LogElementRejected(child, ElementRejectedReason.CounterpartNotFound);
        return false;
    }


    /// <summary>
    /// Every branch returns true. Unlike DoProcessSelf, the path is not made unique, so all
    /// elements given the same fileName under one folder land in a single file.
    /// </summary>
    protected bool AddToFile(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element,
        string fileName
    )
    {
        var contents = context.ScriptGenerator.Generate(element);
        var path = System.IO.Path.Combine(context.GetPath(element), fileName);

        // A file on disk wins over a queued one, and creation is the last resort. For example, the
        // first encryption key queues DatabaseEncryptionKeys.sql, and a second key in the same
        // folder is appended to that queued file.
        if (System.IO.File.Exists(path))
        {
            AppendToExistingFile change = processingState.AppendToExistingFile(element, path, contents);
            context.LogProjectChange(element, change);
        }
        else if (processingState.WillFileBeCreated(path))
        {
            AppendToNotYetCreatedFile change = processingState.AppendToNotYetCreatedFile(element, path, contents);
            context.LogProjectChange(element, change);
        }
        else
        {
            CreateFile change = processingState.CreateFile(element, path, contents);
            context.LogProjectChange(element, change);
        }


        return true;
    }


    /// <summary>
    /// Looks among the internal elements of the target store for one with the same name parts and
    /// element type. It returns the first match that has a script source, or null when there is
    /// none.
    /// </summary>
    private static IScriptSourcedModelElement? FindCounterpartInTarget(IModelElement me, ModelStore targetStore)
    {
        // An unnamed element has no identifier to match in the target.
        if (me.Name == null)
        {
            return null;
        }

        var identifier = targetStore.CreateIdentifier(me.Name.Parts);

        return targetStore
            .GetElements(identifier, me.ElementClass.Type, ModelElementQueryFilter.Internal)
            .OfType<IScriptSourcedModelElement>()
            .Select(element => element)
            .FirstOrDefault();
    }


    /// <summary>
    /// Example: if the simple display name is Orders and the schema is Sales, the result is
    /// Sales.Orders.sql with includeSchemaName on and Orders.sql with it off. An element with no
    /// schema gets Orders.sql either way.
    /// </summary>
    private static string GetFileName(IModelElement element, bool includeSchemaName)
    {
        string elementName = element.GetDisplayName(Microsoft.Data.Tools.Schema.ElementNameStyle.SimpleName);

        if (includeSchemaName == false)
        {
            return $"{elementName}.sql";
        }

        string? schemaName = element.GetSchema()?.GetName();

        return schemaName != null
            ? $"{schemaName}.{elementName}.sql"
            : $"{elementName}.sql";
    }
}
