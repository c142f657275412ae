/*
 * Holds the project's SQL files in memory, keyed by path, each with its text and nullable
 * quoted-identifier and ANSI-nulls flags. A file is added once, its text can be replaced in place,
 * and it can be removed; Text is the only property that can change after creation.
 */
using JetBrains.Diagnostics;

namespace Rider.Sqlproj.Worker.Projects.Files;

public class SqlProjectFile(string path, string text, bool? quotedIdentifier, bool? ansiNulls)
{
    public string Path { get; } = path;
    public string Text { get; set; } = text;
    public bool? QuotedIdentifier { get; } = quotedIdentifier;
    public bool? AnsiNulls { get; } = ansiNulls;
}

public class SqlProjectFiles
{
    private readonly ILog _logger = Log.GetLog<SqlProjectFiles>();
    private readonly Dictionary<string, SqlProjectFile> _files = new();

    public IEnumerable<string> GetPathsToFiles()
    {
        return _files.Keys;
    }

    public IEnumerable<SqlProjectFile> GetAllFiles()
    {
        return _files.Values;
    }

    public SqlProjectFile Add(string pathToFile, string fileText, bool? quotedIdentifiers, bool? ansiNulls)
    {
        var file = new SqlProjectFile(pathToFile, fileText, quotedIdentifiers, ansiNulls);
        // Dictionary.Add throws ArgumentException when the path is already present, so a file must
        // be removed before it can be added again.
        _files.Add(file.Path, file);

        return file;
    }

    public SqlProjectFile? UpdateFile(string pathToFile, string text)
    {
        // An unknown path is logged as a warning and yields null; no file is created.
        if (_files.GetValueOrDefault(pathToFile) is not { } file)
        {
            _logger.Warn($"File to update was not found: {pathToFile}");
            return null;
        }

        // The stored object is changed in place, so references returned earlier by Add or
        // GetAllFiles see the new text.
        file.Text = text;
        return file;
    }

    public bool Remove(string pathToFile)
    {
        return _files.Remove(pathToFile);
    }
}
