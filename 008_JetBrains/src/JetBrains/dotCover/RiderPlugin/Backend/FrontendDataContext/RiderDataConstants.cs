/*
 * Declares a data-context key that carries a read-only list of extra Unity argument strings.
 */
using System.Collections.Generic;
using JetBrains.Application.DataContext;

namespace JetBrains.dotCover.RiderPlugin.Backend.FrontendDataContext
{
  public class RiderDataConstants
  {
    public static readonly DataConstant<IReadOnlyList<string>> UnityExtraArguments =
      new("UnityExtraArguments");

  }
}
