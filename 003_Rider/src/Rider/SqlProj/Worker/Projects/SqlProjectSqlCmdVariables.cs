/*
 * Maps variable names to default values; adding an existing name throws, and removing a missing
 * one does nothing.
 */
namespace Rider.Sqlproj.Worker.Projects;

public class SqlProjectSqlCmdVariables
{
  private readonly Dictionary<string, string> _map = new();

  public void Add(string name, string defaultValue)
  {
    _map.Add(name, defaultValue);
  }

  public void Remove(string name)
  {
    _map.Remove(name);
  }

  public IReadOnlyDictionary<string, string> GetAll() => _map;
}
