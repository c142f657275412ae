// Stand-in for the vendor platform's IParameterInfoHandlerFactory: creates the parameter
// information handler of a data context's editor.
using System;
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public interface IParameterInfoHandlerFactory
  {
    void DoWithCreateHandler(IDataContext context, Action<IParameterInfoProvider> doWithHandler);
    bool IsAvailableFast(IDataContext context);
  }
}
