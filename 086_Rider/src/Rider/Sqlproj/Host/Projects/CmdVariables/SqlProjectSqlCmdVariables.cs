using JetBrains.ProjectModel.Properties.Sqlproj;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;

namespace Rider.Sqlproj.Host.Projects.CmdVariables;

/// <summary>
/// Keeps the SQLCMD variables last sent to the worker and adds to the delta only what changed:
/// the variables that are new or have another default value, and the names that are gone.
/// </summary>
internal class SqlProjectSqlCmdVariables
{
    private readonly Dictionary<string, RdSqlCmdVariable> _sent = new();

    public void Sync(IReadOnlyCollection<SqlCmdVariable> variables, DeltaBuilder deltaBuilder)
    {
        var current = new Dictionary<string, RdSqlCmdVariable>();
        foreach (var variable in variables)
            current[variable.Name] = new RdSqlCmdVariable(variable.Name, variable.DefaultValue, null);

        foreach (var name in _sent.Keys.Where(name => !current.ContainsKey(name)).ToList())
        {
            _sent.Remove(name);
            deltaBuilder.RemoveVariable(name);
        }

        foreach (var (name, variable) in current)
        {
            if (variable.Equals(_sent.GetValueOrDefault(name)))
                continue;
            _sent[name] = variable;
            deltaBuilder.CreateVariable(variable);
        }
    }
}
