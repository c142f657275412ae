// Stand-in for the vendor platform's RiderDocumentViewModel: the view of a document model of the
// protocol.
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Text.Impl;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public class RiderDocumentViewModel : IDocumentViewModel
  {
    public RiderDocumentViewModel(RdDocumentModel model) { Model = model; }

    public RdDocumentModel Model { get; }
    public RdTextBuffer Text => Model.Text;
    public IRdEndpoint<string, string> CompareAllTextTask => Model.CompareAllTextTask;
  }
}
