using System;
using System.IO;
using System.Text.Json;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.WebServices.WebReferences
{
  /// <summary>
  /// The dialog of a web reference session: the address of the service and the name of the
  /// reference, and a button that generates its client into the project. Editing an existing
  /// reference starts from the address that its folder records, under its folder's name.
  /// </summary>
  public class WebReferenceSession
  {
    private readonly Lifetime myLifetime;
    private readonly IProject myProject;
    private readonly IProperty<string> myAddress;
    private readonly IProperty<string> myName;
    private readonly IProperty<string> myError;

    public WebReferenceSession(Lifetime lifetime, IProject project, IProjectFolder webReferenceFolder = null)
    {
      myLifetime = lifetime;
      myProject = project;
      myAddress = new Property<string>("WebReferenceSession.Address", webReferenceFolder == null ? "" : ReadAddress(webReferenceFolder));
      myName = new Property<string>("WebReferenceSession.Name", webReferenceFolder?.Name ?? "ServiceReference");
      myError = new Property<string>("WebReferenceSession.Error", "");
    }

    // The address of the service that the reference was generated from, as the tool records it.
    private static string ReadAddress(IProjectFolder webReferenceFolder)
    {
      var file = Path.Combine(webReferenceFolder.Location.FullPath, "ConnectedService.json");
      if (!File.Exists(file)) return "";
      using var json = JsonDocument.Parse(File.ReadAllText(file));
      return json.RootElement.TryGetProperty("ExtendedData", out var data) && data.TryGetProperty("inputs", out var inputs) &&
             inputs.ValueKind == JsonValueKind.Array && inputs.GetArrayLength() > 0
        ? inputs[0].GetString() ?? ""
        : "";
    }

    public BeControl CreateControl()
    {
      var grid = BeControls.GetGrid(GridOrientation.Vertical);
      grid.AddElement(myAddress.GetBeTextBox(myLifetime).WithDescription("Service address:"));
      grid.AddElement(myName.GetBeTextBox(myLifetime).WithDescription("Reference name:"));
      grid.AddElement(BeControls.GetButton("Generate".GetBeLabel(), myLifetime, Generate));
      grid.AddElement(BeControls.GetValidationLabel(myError, myLifetime));
      return grid;
    }

    private void Generate()
    {
      try
      {
        WebReferenceUpdater.Add(myLifetime, myProject, myAddress.Value, myName.Value);
        myError.Value = "";
      }
      catch (InvalidOperationException e)
      {
        myError.Value = e.Message;
      }
    }
  }
}
