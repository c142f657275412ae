#nullable enable

using System;
using JetBrains.Diagnostics;
using Microsoft.SqlServer.Dac.Model;
using Rider.Sqlproj.Worker.Projects;

namespace Rider.Sqlproj.Worker.Model.Extensions
{
    public static class SqlModelExt
    {
        private static readonly ILog Logger = Log.GetLog<SqlModel>();

        /// <summary>
        /// Adds or replaces the objects of one script; a script that fails to load is logged as a
        /// warning and skipped, so one bad file cannot stop a whole model rebuild.
        /// </summary>
        public static void AddOrUpdateFileSafe(this TSqlModel model, SqlProjectFileSnapshot fileSnapshot)
        {
            try
            {
                // The script's own QUOTED_IDENTIFIER and ANSI_NULLS settings are passed along,
                // since they change how its text is parsed. Errors the model already holds do not
                // block the script.
                model.AddOrUpdateObjects(fileSnapshot.Text, fileSnapshot.Path, new TSqlObjectOptions
                {
                    QuotedIdentifier = fileSnapshot.QuotedIdentifiers,
                    AnsiNulls = fileSnapshot.AnsiNulls,
                    SkipExistingModelValidation = true,
                });
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Error when adding script to a model");
            }
        }
        
        /// <summary>
        /// Removing a file's objects never throws; a failure is logged and the model keeps whatever
        /// it held.
        /// </summary>
        public static void RemoveFileSafe(this TSqlModel model, string pathToFile)
        {
            try
            {
                model.DeleteObjects(pathToFile);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Error when removing script from a model");
            }
        }
    }
}
