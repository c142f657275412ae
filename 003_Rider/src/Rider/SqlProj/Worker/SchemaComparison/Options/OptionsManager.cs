/*
 * Combines several IOptionsManager instances behind one session options object and one change
 * signal. The constructor installs a fresh RdSchemaCompareOptions on the session and relays every
 * manager's OptionChanged into its own for the session lifetime. Initialize then lets each manager
 * add its options, in enumeration order. Calling it again calls each FillOptions again, which adds
 * the options to the same object a second time.
 */
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;

namespace Rider.SqlProj.Worker.SchemaComparison.Options
{
  internal class OptionsManager
  {
    private readonly RdSchemaCompareSession mySession;
    private readonly IEnumerable<IOptionsManager> myOptionsManagers;

    private readonly Signal<Unit> myOptionsChangedSignal;
    public ISource<Unit> OptionChanged => myOptionsChangedSignal;

    public OptionsManager(SchemaCompareSessionLifetime schemaCompareSessionLifetime, RdSchemaCompareSession session,
      IEnumerable<IOptionsManager> optionsManagers)
    {
      mySession = session;
      myOptionsManagers = optionsManagers;

      session.Options.Set(new RdSchemaCompareOptions());

      myOptionsChangedSignal = new Signal<JetBrains.Core.Unit>();
      foreach (var manager in myOptionsManagers)
      {
        manager.OptionChanged.Advise(schemaCompareSessionLifetime, _ => myOptionsChangedSignal.Fire());
      }
    }
    
    public void Initialize()
    {
      foreach (var optionsManager in myOptionsManagers)
      {
        optionsManager.FillOptions(mySession.Options.Value);
      }
    }
  }
}
