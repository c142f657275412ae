/*
 * Keeps an editable text buffer for every file touched by an update. It then classifies each file
 * as created, updated or deleted. Buffers are seeded from the snapshot's file contents and from
 * the create requests. Any other path is read from disk on first use. Changes edit the buffers in
 * place through a callback that also receives the shared SQL token helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Collections;
using JetBrains.Util;
using Microsoft.Data.Tools.Schema.ScriptDom.Sql;
using Microsoft.Data.Tools.Schema.Sql;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;
using Rider.SqlProj.Worker.Unsafe;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying.Files
{
    internal class FileContentManager
    {
        private readonly SqlTokenHelper myTokenHelper;
        /// <summary>
        /// Keyed by file path, so the snapshot and the create requests must not share a path,
        /// because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private readonly Dictionary<string, SchemaCompareFile> myFileContents = new Dictionary<string, SchemaCompareFile>();

        public FileContentManager(ProjectUpdateContext context, ProcessingState processingState)
        {
            myTokenHelper =
                new SqlTokenHelper(context.Target.DatabaseSchemaProvider as SqlDatabaseSchemaProvider);

            foreach (var (path, contents) in context.Snapshot.FileContents)
            {
                var newContents = new SchemaCompareFile(path, contents, isNewFile: false);
                myFileContents.Add(path, newContents);
            }

            foreach (var file in processingState.CreateFileRequests)
            {
                var newContents = new SchemaCompareFile(file.Path, file.Text, isNewFile: true);
                myFileContents.Add(file.Path, newContents);
            }
        }

        /// <summary>
        /// The callback mutates the StringBuilder directly, and edits to the same path build on
        /// each other.
        /// </summary>
        public void ChangeFileContents(string pathToFile, Action<SqlTokenHelper, StringBuilder> changeFunc)
        {
            if (!myFileContents.ContainsKey(pathToFile))
            {
                LoadContent(pathToFile);
            }

            var contents = myFileContents[pathToFile].Contents;
            changeFunc.Invoke(myTokenHelper, contents);
        }

        private StringBuilder LoadContent(string pathToFile)
        {
            // Line endings are normalised to CRLF, so offsets computed against CRLF text line up
            // with the loaded content.
            var text = File.ReadAllText(pathToFile).ReplaceNewLines("\r\n");

            myFileContents[pathToFile] = new SchemaCompareFile(pathToFile, text, isNewFile: false);
            return myFileContents[pathToFile].Contents;
        }

        public RdSqlProjectFilesChanges GetResults()
        {
            var filesToCreate = new List<RdSqlProjectCreateFile>();
            var filesToUpdate = new List<RdSqlProjectUpdateFile>();
            var filesToDelete = new List<RdSqlProjectDeleteFile>();

            // Every existing file that has a buffer is reported as either an update or a delete,
            // even one no change touched.
            foreach (var (_, file) in myFileContents)
            {
                var fileContents = file.Contents.ToString();
                if (file.IsNewFile)
                {
                    filesToCreate.Add(new RdSqlProjectCreateFile(file.Path, fileContents));
                }
                else if (HasMeaningfulStatements(fileContents))
                {
                    filesToUpdate.Add(new RdSqlProjectUpdateFile(file.Path, fileContents));
                }
                else
                {
                    filesToDelete.Add(new RdSqlProjectDeleteFile(file.Path));
                }
            }

            return new RdSqlProjectFilesChanges(filesToCreate, filesToDelete, filesToUpdate);
        }

        private bool HasMeaningfulStatements(string contents)
        {
            var tokens = myTokenHelper.GetTokenStream(contents);
            // A file left with only whitespace and GO separators, for example "GO\r\nGO", has no
            // such token and is reported for deletion.
            return tokens.Any(x => !x.TokenType.IsWhitespace() && x.TokenType != TSqlTokenType.EndOfFile && !x.TokenType.IsGo());
        }
    }
}
