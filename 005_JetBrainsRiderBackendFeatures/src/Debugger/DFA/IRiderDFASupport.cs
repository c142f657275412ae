/*
 * Computes a type presentation for data flow analysis at a document offset in a source file,
 * bounded by the given lifetime.
 */
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA;

public interface IRiderDFASupport
{
  GetTypeRepresentationForDFAResult GetTypePresentationForDfa(Lifetime lifetime,
    GetTypeRepresentationForDFAArg arg,
    IPsiSourceFile psiSourceFile, DocumentOffset offset);
}
