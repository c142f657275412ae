/*
 * Reads environment variables and special folder paths of a target context from the remote side.
 * Every request carries the context's id, so the answers come from that environment and not from
 * the local process. Variable expansion builds on the single-variable lookup and makes one remote
 * call for each %name% it meets.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.IDE;
using JetBrains.Ijent.Utils;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent.Environment;

public class IjentEnvironmentInteraction : IEnvironmentInteraction
{
  private InteractionContextModel myModel;
  private IInteractionContext myContext;

  public IjentEnvironmentInteraction([NotNull] InteractionContextModel model, [NotNull] IInteractionContext context)
  {
    myModel = model;
    myContext = context;
  }

  public string GetEnvironmentVariable(string variable)
  {
    var variableArgs = new RdGetEnvVariableArgs(myContext.ContextId, variable);
    return myModel.GetEnvironmentVariable.SyncInterruptible(variableArgs);
  }

  public string GetFolderPath(System.Environment.SpecialFolder specialFolder,
    System.Environment.SpecialFolderOption specialFolderOption)
  {
    var folderPath = GetFolderPath(specialFolder);
    return folderPath.FullPath;
  }

  public void SetEnvironmentVariable(string key, string value)
  {
  }

  public IDictionary GetEnvironmentVariables()
  {
    var variablesArgs = new RdGetEnvVariablesArgs(myContext.ContextId);
    var envVariables = myModel.GetEnvironmentVariables.SyncInterruptible(variablesArgs);
    // ToDictionary throws if the reply lists the same name twice.
    return envVariables.ToDictionary(x => x.Name, x => x.Value);
  }

  public VirtualFileSystemPath GetFolderPath(System.Environment.SpecialFolder specialFolder)
  {
    var rdFolder = specialFolder.ToRd();
    // A folder with no protocol counterpart yields the context's empty path without any remote
    // call.
    if (rdFolder == null)
    {
      return VirtualFileSystemPath.GetEmptyPathFor(myContext);
    }

    var getFolderPathArgs = new RdGetSpecialFolderArgs(myContext.ContextId, rdFolder.Value);
    return myModel.GetFolderPath.SyncInterruptible(getFolderPathArgs).FromRd();
  }

  public string ExpandEnvironmentVariables(string name)
  {
    if (myContext.IsWindowsContext)
    {
      throw new NotSupportedException("Windows is not supported yet as a target environment");
    }

    var sb = new StringBuilder();
    var index = 0;
    int idx;

    // Scans from one % to the next, and the search starts at index + 1 so the % at index is not
    // taken as its own closing mark. For "a%HOME%b" with HOME=/h, "a" is copied, HOME is looked up
    // and "/h" appended, and the tail "b" then gives "a/hb". An unknown variable in "%X%y" copies
    // "%X" and resumes at the second %, which leaves the text unchanged.
    while (index < name.Length && (idx = name.IndexOf('%', index + 1)) >= 0)
    {
      if (name[index] == '%')
      {
        var variableName = name.Substring(index + 1, idx - index - 1);
        var valueRaw = GetEnvironmentVariable(variableName);
        if (valueRaw != null)
        {
          sb.Append(valueRaw);
          index = idx + 1;
          continue;
        }
      }

      sb.Append(name, index, idx - index);
      index = idx;
    }

    sb.Append(name, index, name.Length - index);
    return sb.ToString();
  }
}
