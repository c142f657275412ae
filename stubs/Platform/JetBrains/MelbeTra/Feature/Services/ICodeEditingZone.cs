// Stand-in for the vendor platform's code editing zone: code is edited in documents, shown in text controls.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Feature.Services
{
  public interface ICodeEditingZone : IZone, IRequire<JetBrains.DocumentModel.IDocumentModelZone>, IRequire<JetBrains.TextControl.ITextControlsZone>
  {
  }
}
