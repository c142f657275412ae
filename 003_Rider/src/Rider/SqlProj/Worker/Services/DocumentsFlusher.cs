/*
 * Asks the backend over the RD protocol to flush all documents and awaits the call within the
 * given lifetime. If the call fails, the exception is thrown from the await, so the success
 * message is not logged.
 */
using System.Threading.Tasks;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using Rider.Sqlproj.Worker.Rd;

namespace Rider.Sqlproj.Worker.Services;

internal class DocumentsFlusher(RdModels rdModels) : IDocumentsFlusher
{
  private static readonly ILog Logger = JetBrains.Diagnostics.Log.GetLog<DocumentsFlusher>();
  private readonly RdModels _rdModels = rdModels;

  public async Task FlushAllDocuments(Lifetime lifetime)
  {
    Logger.Info("Starting CommitAllDocuments");
    await _rdModels.Backend.Model.FlushDocuments.Start(lifetime, Unit.Instance);
    Logger.Info("CommitAllDocuments finished successfully");
  }
}
