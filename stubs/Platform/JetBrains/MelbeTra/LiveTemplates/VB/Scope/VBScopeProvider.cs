// Stand-in for the vendor platform's VBScopeProvider: the scopes of Visual Basic templates. The
// platform's VB scope points are its VB live templates', which are not here, so it provides none
// and makes again only the scopes its creators know.
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.Util;

namespace JetBrains.MelbeTra.LiveTemplates.VB.Scope
{
  public class VBScopeProvider : ScopeProvider
  {
    /// <summary>The scope of a stored template's scope (its id, type name and properties), null where the provider does not know it.</summary>
    public virtual ITemplateScopePoint CreateScope(Guid scopeGuid, string typeName, IEnumerable<Pair<string, string>> customProperties) =>
      CreateScope(typeName);

    public override IEnumerable<ITemplateScopePoint> ProvideScopePoints(TemplateAcceptanceContext context) => Array.Empty<ITemplateScopePoint>();
  }
}
