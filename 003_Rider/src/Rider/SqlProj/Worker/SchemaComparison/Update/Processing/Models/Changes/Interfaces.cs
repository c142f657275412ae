/*
 * Defines the change records that update processing produces. Project-level changes only carry
 * data: assembly references, XML schema collections, new files and project properties. In-file
 * changes edit a file's text through FileContentManager.ChangeFileContents, whose callback
 * receives a token helper and the mutable contents. Every record reports itself through Describe,
 * which returns its ToString text. Positioned changes remove or replace a span by offset and
 * length, while append changes add text at the end, separated from the old text by a GO batch
 * line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Rider.SqlProj.Worker.SchemaComparison.Update.Applying.Files;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;
using Rider.SqlProj.Worker.Unsafe;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes
{
    /// <summary>
    /// Carries the assembly bytes together with its SQL name, target path and the reference
    /// properties to write; ToString leaves out the bytes and the properties.
    /// </summary>
    internal class AddOrUpdateAssemblyReference : IProjectChange
    {
        public AddOrUpdateAssemblyReference(
            string sqlAssemblyName,
            byte[] assemblyContents,
            string path,
            IReadOnlyDictionary<string, string> referenceProperties)
        {
            AssemblyContents = assemblyContents;
            SqlAssemblyName = sqlAssemblyName;
            Path = path;
            ReferenceProperties = referenceProperties;
        }

        public byte[] AssemblyContents { get; }
        public string SqlAssemblyName { get; }
        public string Path { get; }
        public IReadOnlyDictionary<string, string> ReferenceProperties { get; }

        public string Describe() => ToString();

        public override string ToString() =>
            nameof(AddOrUpdateAssemblyReference) + ", " +
            $"{nameof(SqlAssemblyName)} = {SqlAssemblyName}, " +
            $"{nameof(Path)} = {Path}";
    }

    /// <summary>
    /// Holds an XML schema collection's name, schema, definition text and file path; ToString lists
    /// all of these except the definition.
    /// </summary>
    internal class AddOrUpdateXmlSchemaCollection : IProjectChange
    {
        public string Name { get; }
        public string Schema { get; }
        public string Definition { get; }
        public string Path { get; }

        public AddOrUpdateXmlSchemaCollection(
            string name, 
            string schema,
            string definition, 
            string path)
        {
            Name = name;
            Schema = schema;
            Definition = definition;
            Path = path;
        }

        public string Describe() => ToString();

        public override string ToString() =>
            nameof(AddOrUpdateXmlSchemaCollection) + ", " +
            $"{nameof(Name)} = {Name}, " +
            $"{nameof(Schema)} = {Schema}, " +
            $"{nameof(Path)} = {Path}";
    }

    /// <summary>
    /// Appends text to a file that already has contents, so that the new text starts after a GO
    /// line without adding a second GO when the file already ends with one.
    /// </summary>
    internal class AppendToExistingFile : AppendToFile
    {
        public AppendToExistingFile(string file, string text) : base(file, text)
        {
        }

        public override void Apply(FileContentManager fileContentManager)
        {
            fileContentManager.ChangeFileContents(
                File,
                (tokenHelper, contents) =>
                {
                    // Tokenizes the current text, so token offsets index straight into contents.
                    var lexSqlScriptIntoTokens = tokenHelper.GetTokenStream(contents.ToString());
                    var lastToken = default(TSqlParserToken);
                    // Walks backwards to find the last meaningful token, skipping whitespace and
                    // the end-of-file token.
                    foreach (var token in lexSqlScriptIntoTokens.Reverse())
                    {
                        if (token.TokenType.IsWhitespace() || token.TokenType is TSqlTokenType.EndOfFile) continue;

                        lastToken = token;
                        break;
                    }

                    // When no such token exists, as for an empty or whitespace-only file, the text
                    // is appended with no separator.
                    if (lastToken is not null)
                    {
                        if (lastToken.TokenType.IsGo())
                        {
                            // Cuts everything after the trailing GO, then adds one newline.
                            // Example with single-character newlines: for contents SELECT 1, a
                            // newline, GO and two newlines, GO sits at offset 9 with length 2, so
                            // Length becomes 11 and the new text follows GO and one newline.
                            contents.Length = lastToken.Offset + lastToken.Text.Length;
                            contents.Append(Environment.NewLine);
                        }
                        else contents.Append(Environment.NewLine + "GO" + Environment.NewLine);
                    }

                    contents.Append(Text);
                });
        }

        public override string ToString() => nameof(AppendToExistingFile) + ", " + $"{nameof(File)} = {File}";
    }

    /// <summary>
    /// Base for changes that add Text to the end of File; each subclass decides what separator goes
    /// before it.
    /// </summary>
    internal abstract class AppendToFile : IChangeInFile
    {
        public abstract void Apply(FileContentManager fileContentManager);
        public string Describe() => ToString();

        public override string ToString() => nameof(AppendToFile) + ", " + $"{nameof(File)} = {File}";

        protected AppendToFile(string file, string text)
        {
            File = file;
            Text = text;
        }

        public string File { get; }
        public string Text { get; }
    }

    /// <summary>
    /// Appends without inspecting the existing contents: a newline, GO and another newline are
    /// always written before Text, even when the contents are empty.
    /// </summary>
    internal class AppendToNotYetCreatedFile : AppendToFile
    {
        public AppendToNotYetCreatedFile(string file, string text) : base(file, text)
        {
        }

        public override void Apply(FileContentManager fileContentManager)
        {
            fileContentManager.ChangeFileContents(
                File,
                (_, contents) =>
                {
                    contents
                        .Append(Environment.NewLine)
                        .Append("GO")
                        .Append(Environment.NewLine)
                        .Append(Text);
                });
        }

        public override string ToString() => nameof(AppendToNotYetCreatedFile) + ", " + $"{nameof(File)} = {File}";
    }

    /// <summary>
    /// New file together with its full text; ToString includes the whole Text, so its output can be
    /// long.
    /// </summary>
    internal class CreateFile : IProjectChange
    {
        public CreateFile(string path, string text)
        {
            Path = path;
            Text = text;
        }

        public string Path { get; }
        public string Text { get; }
        public string Describe() => ToString();

        public override string ToString() =>
            nameof(CreateFile) + ", " +
            $"{nameof(Path)} = {Path}, " +
            $"{nameof(Text)} = {Text}" + ",";
    }

    /// <summary>
    /// Removal of an assembly reference, identified by its SQL name only.
    /// </summary>
    internal class RemoveAssemblyReference : IProjectChange
    {
        public RemoveAssemblyReference(string sqlAssemblyName)
        {
            SqlAssemblyName = sqlAssemblyName;
        }

        public string SqlAssemblyName { get; }
        public string Describe() => ToString();

        public override string ToString() =>
            nameof(RemoveAssemblyReference) + ", " +
            $"{nameof(SqlAssemblyName)} = {SqlAssemblyName}";
    }

    /// <summary>
    /// Deletes Length characters starting at Offset. Both values index into the contents as they
    /// stand when Apply runs.
    /// </summary>
    internal class RemoveTextInFile : IPositionedChangeInFile
    {
        public RemoveTextInFile(string file, int offset, int length)
        {
            File = file;
            Offset = offset;
            Length = length;
        }

        public string File { get; }
        public int Offset { get; }
        public int Length { get; }

        public void Apply(FileContentManager fileContentManager)
        {
            fileContentManager.ChangeFileContents(File,
                (tokenHelper, contents) => { contents.Remove(Offset, Length); });
        }

        public string Describe() => ToString();

        public override string ToString() =>
            nameof(RemoveTextInFile) + ", " +
            $"{nameof(File)} = {File}, " +
            $"{nameof(Offset)} = {Offset}, " +
            $"{nameof(Length)} = {Length}";
    }

    /// <summary>
    /// Removal of an XML schema collection, identified by its name and schema.
    /// </summary>
    internal class RemoveXmlSchemaCollection : IProjectChange
    {
        public string Name { get; }
        public string Schema { get; }

        public RemoveXmlSchemaCollection(string name, string schema)
        {
            Name = name;
            Schema = schema;
        }

        public string Describe() => ToString();

        public override string ToString() =>
            nameof(RemoveXmlSchemaCollection) + ", " +
            $"{nameof(Name)} = {Name}, " +
            $"{nameof(Schema)} = {Schema}";
    }

    /// <summary>
    /// Replaces a span by removing it and inserting ReplacementText at the same Offset; ToString
    /// omits the replacement text.
    /// </summary>
    internal class ReplaceTextInFile : IPositionedChangeInFile
    {
        public ReplaceTextInFile(string file, int offset, int length, string replacementText)
        {
            File = file;
            Offset = offset;
            Length = length;
            ReplacementText = replacementText;
        }

        public string File { get; }
        public int Offset { get; }
        public int Length { get; }
        public string ReplacementText { get; }

        public void Apply(FileContentManager fileContentManager)
        {
            fileContentManager.ChangeFileContents(
                File,
                (_, contents) =>
                {
                    // Remove must come first, because inserting first would shift the span to
                    // remove. Example: with Offset 5 and Length 3, inserting four characters first
                    // would move the old span to start at 9.
                    contents.Remove(Offset, Length);
                    contents.Insert(Offset, ReplacementText);
                });
        }

        public string Describe() => ToString();

        public override string ToString() =>
            nameof(ReplaceTextInFile) + ", " +
            $"{nameof(File)} = {File}, " +
            $"{nameof(Offset)} = {Offset}, " +
            $"{nameof(Length)} = {Length}";
    }

    /// <summary>
    /// Sets the named project property to the given value.
    /// </summary>
    internal class SetProjectProperty : IProjectChange
    {
        public SetProjectProperty(string propertyName, string propertyValue)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue;
        }

        public string PropertyName { get; }
        public string PropertyValue { get; }
        public string Describe() => ToString();

        public override string ToString() =>
            nameof(SetProjectProperty) + ", " +
            $"{nameof(PropertyName)} = {PropertyName}, " +
            $"{nameof(PropertyValue)} = {PropertyValue}" + ",";
    }
    
    /// <summary>
    /// Name, schema and definition of an XML schema collection, passed by value.
    /// </summary>
    public readonly struct XmlSchemaCollectionInformation
    {
        public XmlSchemaCollectionInformation(string name, string schema, string definition)
        {
            Name = name;
            Schema = schema;
            Definition = definition;
        }

        public string Name { get; }
        public string Schema { get; }
        public string Definition { get; }

        /// <summary>
        /// Requires a non-empty name and definition. Unlike AssemblyInformation.IsValid,
        /// whitespace-only strings pass here, and the schema is not checked.
        /// </summary>
        public bool IsValid() => !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Definition);
    }
}
