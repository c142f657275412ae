using System;
using System.Collections.Generic;
using JetBrains.Rider.Model.HotReloadAgentModel;
using LanraRio.Resources;

namespace LanraRio;

/// <summary>
/// The part of a provider that does not depend on the UI framework: it keeps the content the IDE
/// sends and hands every live object built from the edited file to the framework's reload.
/// </summary>
public abstract class HotReloadProviderBase : IHotReloadProvider
{
  protected XamlResourceProvider XamlResourceProvider { get; } = new();

  public IHotReloadMessageSender? Sender { get; set; }

  public abstract void PreloadContent(RdContentSnapshot snapshot);

  /// <summary>
  /// The content is stored before the objects are looked up, so an object that appears later
  /// still finds it. One failing object does not stop the others.
  /// </summary>
  public void Reload(RdHotReloadRequest request)
  {
    var context = new HotReloadRequestContext(CreateResourceId(request.AssemblyName, request.RelativePath));
    XamlResourceProvider.SetResourceContent(context.ResourceId, request.Content);

    if (!TryGetTrackedObjects(context.ResourceId, out var objects))
      HotReloadAgent.Log($"No live objects for '{context.ResourceId}', the content is kept for later");
    else
    {
      foreach (var obj in objects)
      {
        try
        {
          if (ReloadSpecialObject(obj, context))
            context.ReloadedSpecialObjects.Add(obj);
          else
            ReloadView(obj, context);
        }
        catch (Exception e)
        {
          HotReloadAgent.LogError($"Failed to reload '{context.ResourceId}' into {obj.GetType().Name}", e);
          Sender?.Message(new RdHotReloadMessage(RdXamlHotReloadNotificationCode.ApplyFailed, RdHotReloadMessageLevel.Error,
            "HotReload was not able to apply changes", e.Message));
        }
      }
    }

    OnReloadCompleted(context);
  }

  /// <summary>
  /// Reloads an object that is not a view; false leaves it to ReloadView.
  /// </summary>
  protected virtual bool ReloadSpecialObject(object obj, HotReloadRequestContext context) => false;

  protected abstract void ReloadView(object view, HotReloadRequestContext context);

  protected virtual void OnReloadCompleted(HotReloadRequestContext context)
  {
  }

  protected virtual bool TryGetTrackedObjects(ResourceId id, out IReadOnlyCollection<object> objects) =>
    XamlResourceProvider.TryGetTrackedObjects(id, out objects);

  protected virtual ResourceId CreateResourceId(string assemblyName, string relativePath) => new(assemblyName, relativePath);
}
