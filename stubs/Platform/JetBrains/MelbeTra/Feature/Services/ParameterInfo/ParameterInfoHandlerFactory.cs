// Stand-in for the vendor platform's default ParameterInfoHandlerFactory, which an IDE's own
// factory hides; the stand-in's code model has no parameter information, so it creates no handler.
using System;
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public class ParameterInfoHandlerFactory : IParameterInfoHandlerFactory
  {
    public void DoWithCreateHandler(IDataContext context, Action<IParameterInfoProvider> doWithHandler)
    {
    }

    public bool IsAvailableFast(IDataContext context) => false;
  }
}
