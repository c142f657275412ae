// Stand-in for the vendor platform's IInspectThisProvider: the inspect-this entries of a data context.
using System.Collections.Generic;
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.InspectThis
{
  public interface IInspectThisProvider
  {
    IEnumerable<InspectGroupWorkflow> CreateWorkflow(IDataContext dataContext);
  }
}
