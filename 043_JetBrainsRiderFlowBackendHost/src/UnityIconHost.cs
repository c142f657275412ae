/*
 * Converts icon ids to protocol icon models and back. Transform maps a compiled icon to a model
 * that holds its full name, and remembers the id under that name so UnTransform can look it up
 * later. A composite icon becomes a composition of its transformed parts. Any other id falls back
 * to the common error icon.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Icons.ComposedIcons;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
  [ShellComponent]
  public class UnityIconHost : IconHostBase
  {
    private readonly Dictionary<string, IconId> myRowIdToIconId = new Dictionary<string, IconId>();

    public UnityIconHost(IShellLocks shellLocks) : base(shellLocks, null)
    {
    }

    public override IconModel Transform(IconId id)
    {
      if (id is CompiledIconCsId cm)
      {
        myRowIdToIconId[cm.FullName] = id;
        return new FrontendIconModel(cm.FullName);
      }

      if (id is CompositeIconId ci)
      {
        var parts = ci.Parts.Select(Transform).ToList();
        return new CompositionIconModel(parts, new List<int>(), new List<int>());
      }

      Assertion.Assert(CommonThemedIcons.Error.Id is CompiledIconCsId, "CommonThemedIcons.Error.Id is CompiledIconCsId");

      return Transform(CommonThemedIcons.Error.Id);
    }

    public override IconId UnTransform(IconModel icon)
    {
      if (icon is FrontendIconModel frontendIconModel)
      {
        // Returns null for a path that Transform never produced.
        return myRowIdToIconId.ValueOrDefault(frontendIconModel.Path);
      }

      return null;
    }
  }
}
