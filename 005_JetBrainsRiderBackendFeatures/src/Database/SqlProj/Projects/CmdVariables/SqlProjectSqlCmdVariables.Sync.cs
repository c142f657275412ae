/*
 * Mirrors a dictionary of SQLCMD variables into a viewable map. Sync first removes map entries
 * whose key is absent from the input, then writes every input variable, replacing any entry under
 * the same name.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.CmdVariables
{
  internal class SqlProjectSqlCmdVariables
  {
    private readonly IViewableMap<string, RdSqlCmdVariable> myRdSqlCmdVariables;
    public SqlProjectSqlCmdVariables([NotNull] IViewableMap<string, RdSqlCmdVariable> rdSqlCmdVariables)
    {
      myRdSqlCmdVariables = rdSqlCmdVariables;
    }

    public void Sync([NotNull] IReadOnlyDictionary<string, RdSqlCmdVariable> variables)
    {
      RemoveNotExistingVariables(variables);
      foreach (var (_, variable) in variables)
        AddVariable(variable);
    }

    private void RemoveNotExistingVariables([NotNull] IReadOnlyDictionary<string, RdSqlCmdVariable> variables)
    {
      // The matches are copied to a list first, so removals do not change the map while it is
      // being enumerated.
      foreach (var (_, variable) in myRdSqlCmdVariables.Where(x => !variables.ContainsKey(x.Key)).ToList())
        RemoveVariable(variable);
    }

    private void AddVariable([NotNull] RdSqlCmdVariable variable)
    {
      var name = variable.Name;
      // The entry is keyed by variable.Name, not by the input dictionary's key. If the two differ,
      // the next Sync removes the entry and then adds it again.
      myRdSqlCmdVariables[name] = variable;
    }

    private void RemoveVariable([NotNull] RdSqlCmdVariable variable)
    {
      myRdSqlCmdVariables.Remove(variable.Name);
    }
  }
}
