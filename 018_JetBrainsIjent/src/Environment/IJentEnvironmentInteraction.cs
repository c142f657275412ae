/*
 * Answers environment queries for one interaction context by sending the context id to the
 * protocol model and waiting for its reply. Variable lookups, the variable list and special folder
 * paths all go through the model. ExpandEnvironmentVariables builds on GetEnvironmentVariable, and
 * the string overload of GetFolderPath builds on the path overload.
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

public class IJentEnvironmentInteraction : IEnvironmentInteraction
{
  private InteractionContextModel myModel;
  private IInteractionContext myContext;
  public IJentEnvironmentInteraction
    ([NotNull] InteractionContextModel model, [NotNull] IInteractionContext context)
  {
    myModel = model;
    myContext = context;
  }
  
  public string GetEnvironmentVariable(string variable)
  {
    var args = new RdGetEnvVariableArgs(myContext.ContextId, variable);
    return myModel.GetEnvironmentVariable.SyncInterruptible(args);
  }

  public string GetFolderPath(System.Environment.SpecialFolder specialFolder,
    System.Environment.SpecialFolderOption specialFolderOption)
  {
    return GetFolderPath(specialFolder).FullPath;
  }

  public void SetEnvironmentVariable(string key, string value)
  {
  }

  public IDictionary GetEnvironmentVariables()
  {
    var args = new RdGetEnvVariablesArgs(myContext.ContextId);
    // Name and value pairs become a dictionary keyed by name, and ToDictionary throws if the model
    // returns the same name twice.
    return myModel.GetEnvironmentVariables.SyncInterruptible(args)
      .ToDictionary(x => x.Name, x => x.Value);
  } 

  public VirtualFileSystemPath GetFolderPath(System.Environment.SpecialFolder specialFolder)
  {
    var rdSpecialFolder = specialFolder.ToRd();
    // A folder with no protocol counterpart yields an empty path for this context instead of a
    // round trip.
    if (rdSpecialFolder == null)
      return VirtualFileSystemPath.GetEmptyPathFor(myContext);
    
    var args = new RdGetSpecialFolderArgs(myContext.ContextId, rdSpecialFolder.Value);
    return myModel.GetFolderPath.SyncInterruptible(args).FromRd();
  }

  public string ExpandEnvironmentVariables(string name)
  {
    if (myContext.IsWindowsContext)
      throw new NotSupportedException("Windows is not supported yet as a target environment");
    
    var stringBuilder = new StringBuilder();
    var startPos = 0;
    int endPos;
    // The closing percent is searched from startPos + 1, so a percent at startPos cannot close
    // itself. For "a%HOME%b" with HOME set, "a" is copied, HOME is replaced, and "b" is appended
    // after the loop. If HOME is unset, "%HOME" is copied and the second percent may open the next
    // name.
    while (startPos < name.Length && (endPos = name.IndexOf('%', startPos + 1)) >= 0)
    {
      if (name[startPos] == '%')
      {
        var key = name.Substring(startPos + 1, endPos - startPos - 1);
        var value = GetEnvironmentVariable(key);
        if (value != null)
        {
          stringBuilder.Append(value);
          startPos = endPos + 1;
          continue;
        }
      }
      stringBuilder.Append(name, startPos, endPos - startPos);
      startPos = endPos;
    }
    stringBuilder.Append(name, startPos, name.Length - startPos);

    return stringBuilder.ToString();
  }
}
