/*
 * Models one loaded SQL project, holding its files, properties and SQLCMD variables behind the
 * shared project model lock. Each mutator takes the write lock and opens an update cookie. Cookies
 * nest by counting, and only when the outermost one closes does a single ProjectChange fire,
 * carrying the property names and file snapshots gathered meanwhile. BeginBulkUpdate hands out an
 * outer cookie that callers keep open across many mutations. Readers take the read lock.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.Sqlproj.Worker.Projects.Files;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.Projects.Properties;
using Rider.Sqlproj.Worker.Projects.Utils;
using Rider.Sqlproj.Worker.Utils;

namespace Rider.Sqlproj.Worker.Projects;

public class SqlProject : ISqlProject
{
  private readonly Signal<ProjectChange> _projectChanged = new();
  private readonly SqlProjectFiles _files = new();
  private readonly SqlProjectProperties _properties = new();
  private readonly SqlProjectSqlCmdVariables _variables = new();
  private readonly SqlProjectModelLock _projectModelLock;
  private readonly UpdateScope _updateScope;

  public SqlProject(Guid projectGuid, string? projectFilePath, bool sdkBased, SqlProjectModelLock projectModelLock)
  {
    _updateScope = new UpdateScope(this);
    _projectModelLock = projectModelLock;
    ProjectGuid = projectGuid;
    IsSdkBased = sdkBased;

    // A file path without a parent directory makes construction throw.
    ProjectFilePath = FileSystemPath.Parse(projectFilePath);
    ProjectFolderPath = ProjectFilePath.Directory ?? throw new InvalidOperationException("Project folder is empty");
  }

  public Guid ProjectGuid { get; }
  public FileSystemPath ProjectFilePath { get; }
  public FileSystemPath ProjectFolderPath { get; }
  public bool IsSdkBased { get; }

  public ISource<ProjectChange> ProjectChanged => _projectChanged;

  public void SetProperty(string name, string value)
  {
    using (_projectModelLock.UsingWriteLock())
    using (var updateCookie = _updateScope.BeginUpdate())
    {
      _properties.SetProperty(name, value);
      updateCookie.PropertyChanged(name);
    }
  }

  public string? GetProperty(string name)
  {
    using (_projectModelLock.UsingReadLock())
      return _properties.GetProperty(name);
  }

  public SqlPlatforms? GetTargetPlatform()
  {
    using (_projectModelLock.UsingReadLock())
      return _properties.GetTargetPlatform();
  }

  public T? GetPropertyAsEnum<T>(string name) where T : struct, Enum
  {
    using (_projectModelLock.UsingReadLock())
      return _properties.GetEnumProperty<T>(name);
  }

  public void AddFile(string pathToFile, string fileText,
    bool? quotedIdentifiers = null, bool? ansiNulls = null)
  {
    using (_projectModelLock.UsingWriteLock())
    using (var updateCookie = _updateScope.BeginUpdate())
    {
      var file = _files.Add(pathToFile, fileText, quotedIdentifiers, ansiNulls);
      updateCookie.FileAdded(file);
    }
  }

  public void RemoveFile(string pathToFile)
  {
    using (_projectModelLock.UsingWriteLock())
    using (var updateCookie = _updateScope.BeginUpdate())
    {
      // Only files that were actually removed are reported.
      if (_files.Remove(pathToFile))
        updateCookie.FileRemoved(pathToFile);
    }
  }

  public void UpdateFile(string pathToFile, string text)
  {
    using (_projectModelLock.UsingWriteLock())
    using (var updateCookie = _updateScope.BeginUpdate())
    {
      var file = _files.UpdateFile(pathToFile, text);
      // When no file matches, nothing is recorded, but the cookie still closes. An outermost call
      // therefore fires a ProjectChange whose four collections are all null.
      if (file == null)
        return;
      updateCookie.FileChanged(file);
    }
  }

  public IEnumerable<SqlProjectFile> GetAllFiles()
  {
    using (_projectModelLock.UsingReadLock())
      return _files.GetAllFiles();
  }

  public SqlProjectProperties GetProperties()
  {
    using (_projectModelLock.UsingReadLock())
      return _properties;
  }

  public void AddVariable(string name, string defaultValue)
  {
    using (_projectModelLock.UsingWriteLock())
    using (var _ = _updateScope.BeginUpdate())
      _variables.Add(name, defaultValue ?? string.Empty);
  }

  public void RemoveVariable(string name)
  {
    using (_projectModelLock.UsingWriteLock())
    using (var _ = _updateScope.BeginUpdate())
      _variables.Remove(name);
  }

  public SqlProjectSnapshot GetSnapshot()
  {
    using (_projectModelLock.UsingReadLock())
      return new SqlProjectSnapshot(_properties.GetDsp(),
        _files.GetPathsToFiles().ToArray(),
        _variables.GetAll().ToDictionary());
  }

  public IDisposable BeginBulkUpdate()
  {
    // The cookie is opened under the write lock, which is released on return. The caller must
    // dispose the result to fire the batched change, and until then each nested mutation only adds
    // to the batch.
    using (_projectModelLock.UsingWriteLock())
      return new LockedUpdateCookie(_projectModelLock, _updateScope.BeginUpdate());
  }

  /// <summary>
  /// Closes the wrapped cookie under the write lock, so the batch is reported while the lock is held.
  /// </summary>
  private sealed class LockedUpdateCookie : IDisposable
  {
    private readonly SqlProjectModelLock _lock;
    private readonly UpdateCookie _cookie;

    public LockedUpdateCookie(SqlProjectModelLock projectModelLock, UpdateCookie cookie)
    {
      _lock = projectModelLock;
      _cookie = cookie;
    }

    public void Dispose()
    {
      using (_lock.UsingWriteLock())
        _cookie.Dispose();
    }
  }

  private class UpdateScope
  {
    private readonly SqlProject _sqlProject;
    /// <summary>
    /// Each collection stays null until first used. The sets merge repeated property names and
    /// removed paths, while the lists keep every snapshot in order, so a file updated twice in one
    /// batch appears twice.
    /// </summary>
    private HashSet<string>? _propertiesChanged;
    private List<SqlProjectFileSnapshot>? _addedFiles;
    private List<SqlProjectFileSnapshot>? _updatedFiles;
    private HashSet<string>? _removedFiles;
    /// <summary>
    /// Count of open cookies; zero means no update is in progress.
    /// </summary>
    private int _modifiers;

    public UpdateScope(SqlProject sqlProject)
    {
      _sqlProject = sqlProject;
    }

    public UpdateCookie BeginUpdate() => new(this);

    public void AddModifier() => _modifiers++;

    public void RemoveModifier()
    {
      // Example: BeginBulkUpdate sets the count to 1, and AddFile raises it to 2 and drops it back
      // to 1 without firing. Disposing the bulk cookie reaches 0, fires once and resets.
      _modifiers--;
      if (_modifiers != 0)
        return;

      // Reset only nulls the fields rather than clearing the collections, so the objects passed to
      // the fired change are left intact.
      FireUpdates();
      Reset();
    }

    public void PropertyChanged(string name) => (_propertiesChanged ??= []).Add(name);
    public void FileAdded(SqlProjectFileSnapshot fileSnapshot) => (_addedFiles ??= []).Add(fileSnapshot);
    public void FileChanged(SqlProjectFileSnapshot fileSnapshot) => (_updatedFiles ??= []).Add(fileSnapshot);
    public void FileRemoved(string path) => (_removedFiles ??= []).Add(path);

    private void FireUpdates()
    {
      var change = new ProjectChange(_propertiesChanged, _addedFiles, _updatedFiles, _removedFiles);
      _sqlProject._projectChanged.Fire(change);
    }

    private void Reset()
    {
      _propertiesChanged = null;
      _addedFiles = null;
      _updatedFiles = null;
      _removedFiles = null;
    }
  }

  /// <summary>
  /// Creating a cookie increments the scope's counter and disposing it decrements it. File methods
  /// take a snapshot at call time, so later edits don't alter what is reported.
  /// </summary>
  private readonly struct UpdateCookie : IDisposable
  {
    private readonly UpdateScope _scope;

    public UpdateCookie(UpdateScope scope)
    {
      _scope = scope;
      scope.AddModifier();
    }

    public void PropertyChanged(string name) => _scope.PropertyChanged(name);
    public void FileAdded(SqlProjectFile file) => _scope.FileAdded(file.AsSnapshot());
    public void FileChanged(SqlProjectFile file) => _scope.FileChanged(file.AsSnapshot());
    public void FileRemoved(string path) => _scope.FileRemoved(path);

    public void Dispose() => _scope.RemoveModifier();
  }
}

/// <summary>
/// Immutable copy of one file's path, its text and the two optional flags.
/// </summary>
public readonly struct SqlProjectFileSnapshot
{
  public SqlProjectFileSnapshot(string path, string text, bool? quotedIdentifiers = null, bool? ansiNulls = null)
  {
    Path = path;
    Text = text;
    QuotedIdentifiers = quotedIdentifiers;
    AnsiNulls = ansiNulls;
  }

  public string Path { get; }
  public string Text { get; }
  public bool? QuotedIdentifiers { get; }
  public bool? AnsiNulls { get; }
}

/// <summary>
/// Point-in-time view of a project's Dsp value, its file paths and its variables.
/// </summary>
public class SqlProjectSnapshot
{
  public SqlProjectSnapshot(string dsp, string[] files, IReadOnlyDictionary<string, string> variables)
  {
    Dsp = dsp;
    Files = files;
    Variables = variables;
  }

  public string Dsp { get; }
  public string[] Files { get; }
  public IReadOnlyDictionary<string, string> Variables { get; }
}
