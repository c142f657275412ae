using System;
using JetBrains.MelbeTra.Feature.Services.TodoItems;

namespace JetBrains.Rider.Backend.Features.Todo
{
  public static class TodoModelExtensions
  {
    public static TodoIconStyle ToBackend(this Model.TodoIconStyle iconStyle)
    {
      switch (iconStyle)
      {
        case Model.TodoIconStyle.DevensEye:
          return TodoIconStyle.DevensEye;
        case Model.TodoIconStyle.Checkmark:
          return TodoIconStyle.Checkmark;
        case Model.TodoIconStyle.Bookmark:
          return TodoIconStyle.Bookmark;
        case Model.TodoIconStyle.Pinpoint:
          return TodoIconStyle.Pinpoint;
        case Model.TodoIconStyle.CheckBox:
          return TodoIconStyle.CheckBox;
        case Model.TodoIconStyle.Error:
          return TodoIconStyle.Error;
        default:
          // Only the parameter name is passed, so the offending value does not appear in the
          // exception message.
          throw new ArgumentOutOfRangeException(nameof(iconStyle));
      }
    }
    
    public static Model.TodoIconStyle ToModel(this TodoIconStyle todoIconStyle)
    {
      switch (todoIconStyle)
      {
        case TodoIconStyle.DevensEye:
          return Model.TodoIconStyle.DevensEye;
        case TodoIconStyle.Checkmark:
          return Model.TodoIconStyle.Checkmark;
        case TodoIconStyle.Bookmark:
          return Model.TodoIconStyle.Bookmark;
        case TodoIconStyle.Pinpoint:
          return Model.TodoIconStyle.Pinpoint;
        case TodoIconStyle.CheckBox:
          return Model.TodoIconStyle.CheckBox;
        case TodoIconStyle.Error:
          return Model.TodoIconStyle.Error;
        default:
          throw new ArgumentOutOfRangeException(nameof(todoIconStyle));
      }
    }
  }
}
