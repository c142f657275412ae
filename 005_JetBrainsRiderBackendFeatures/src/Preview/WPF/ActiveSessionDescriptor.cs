/*
 * Holds the state of one active XAML preview session for a document in a project, kept in sync
 * with a XamlPreviewSession. CreateForSession builds the descriptor and wires it up. Status,
 * preview image, the markup-error flag and the highlight rectangle flow from the session into the
 * descriptor, while clicks and per-text-control zoom factors flow from the descriptor back to the
 * session. Every subscription uses the given lifetime, so all of them stop when that lifetime
 * ends.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Xaml.Preview;
using JetBrains.Rider.XamlPreviewer.Model;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Preview.WPF
{
  public class ActiveSessionDescriptor
  {
    public static ActiveSessionDescriptor CreateForSession(
      XamlPreviewSession session,
      Lifetime lifetime,
      RdDocumentId id,
      Guid projectId)
    {
      var sessionDescriptor = new ActiveSessionDescriptor(lifetime, id, session.FilePath, projectId);

      session.Status.Change.Advise(lifetime, status => { sessionDescriptor.Status.Value = status; });

      session.PreviewImage.Advise(lifetime, image => { sessionDescriptor.PreviewImage.SetValue(image); });

      session.HasMarkupErrors.FlowInto(lifetime, sessionDescriptor.HasMarkupsErrors);

      sessionDescriptor.Clicked.Advise(lifetime, point => { session.Click.Fire(point); });

      session.HighlightingRect.Change.Advise(lifetime, rect => { sessionDescriptor.PreviewHighlightingRect.Value = rect; });

      sessionDescriptor.TextControlsZoomFactors.Change.Advise(lifetime, args =>
      {
        // On the session side, zoom factors are keyed only by the text control's tab index. Add
        // and Update both overwrite that entry, and Remove deletes it.
        if (args.Kind == AddUpdateRemove.Add || args.Kind == AddUpdateRemove.Update)
        {
          session.TextControlsZoomFactors[args.Key.TabIndex] = args.NewValue;
        }
        else if (args.Kind == AddUpdateRemove.Remove)
        {
          session.TextControlsZoomFactors.Remove(args.Key.TabIndex);
        }
      });
      
      return sessionDescriptor;
    }
    
    public Guid ProjectId { get; }

    /// <summary>
    /// The lifetime passed to the constructor. The descriptor's named properties are created with
    /// it, and CreateForSession ties the session subscriptions to it.
    /// </summary>
    public Lifetime SessionLifetime { get; }
    public string FilePath { get; }
    public RdDocumentId Id { get; }

    [NotNull]
    public IProperty<SessionStatus> Status { get; }
    [NotNull]
    public ISignal<PreviewPoint> Clicked { get; }
    [NotNull]
    public IProperty<PreviewHighlightingRect> PreviewHighlightingRect { get; }
    [NotNull]
    public IProperty<WpfPreviewImage> PreviewImage { get; }
    [NotNull]
    public IProperty<bool> HasMarkupsErrors { get; }
    [NotNull]
    public IViewableMap<TextControlId, double> TextControlsZoomFactors { get; }

    /// <summary>
    /// Each property is created with the given lifetime and named after its role plus the document
    /// id. Clicked and TextControlsZoomFactors are created with neither a lifetime nor a name.
    /// </summary>
    public ActiveSessionDescriptor(
      Lifetime lifetime,
      RdDocumentId id,
      string filePath,
      Guid projectId)
    {
      FilePath = filePath;
      ProjectId = projectId;
      PreviewImage = new Property<WpfPreviewImage>(lifetime, $"{nameof(PreviewImage)}::{id}");
      SessionLifetime = lifetime;
      Id = id;
      Status = new Property<SessionStatus>(lifetime, $"{nameof(Status)}::{id}");
      Clicked = new Signal<PreviewPoint>();
      PreviewHighlightingRect = new Property<PreviewHighlightingRect>(lifetime, $"{nameof(PreviewHighlightingRect)}::{id}");
      HasMarkupsErrors = new Property<bool>(lifetime, $"{nameof(HasMarkupsErrors)}::{id}");
      TextControlsZoomFactors = new ViewableMap<TextControlId, double>();
    }
  }
}
