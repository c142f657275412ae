using System.Collections.Generic;
using System.Linq;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Planning.Operations;

namespace LanraRio.Wpf.XamlReloader.Planning;

/// <summary>
/// Turns the element edits of a diff into operations, in the order their actions must run within
/// one phase: what leaves the tree is detached before what replaces it is created and attached.
/// </summary>
internal class OperationGenerator
{
  public IEnumerable<Operation> Create(XamlDiff diff, XamlModel prev, XamlModel next)
  {
    // Children of a deleted or replaced element leave the tree with it, so they are not detached
    // one by one.
    var rebuilt = diff.Edits
      .Where(e => e.Kind is EditKind.Delete or EditKind.Replace)
      .Select(e => e.Key)
      .ToHashSet();

    foreach (var edit in diff.Edits)
    {
      var operations = edit.Kind switch
      {
        EditKind.Delete => CreateForDelete(edit, prev, rebuilt),
        EditKind.Insert => CreateForInsert(edit, next),
        EditKind.Replace => CreateForReplace(edit, prev, next),
        _ => CreateForUpdate(edit, prev, next)
      };

      foreach (var operation in operations)
        yield return operation;
    }
  }

  private static IEnumerable<Operation> CreateForDelete(ElementEdit edit, XamlModel prev, HashSet<ElementKey> rebuilt)
  {
    if (!rebuilt.Contains(edit.Prev.ParentKey))
      yield return DetachChildOp.Create(edit.Key, prev);
  }

  private static IEnumerable<Operation> CreateForInsert(ElementEdit edit, XamlModel next)
  {
    yield return CreateElementOp.Create(edit);
    yield return AttachChildOp.Create(edit.Key, next);

    // An atomic fragment is loaded from its markup with its properties, handlers and names.
    if (edit.Next.IsAtomicFragment)
      yield break;

    if (edit.NameEdit != null)
      yield return UpdateNameOp.Create(edit.Key, edit.NameEdit);

    foreach (var operation in CreateMemberOperations(edit))
      yield return operation;
  }

  private static IEnumerable<Operation> CreateForReplace(ElementEdit edit, XamlModel prev, XamlModel next)
  {
    // The children that stay are taken off the old instance before it is replaced under the same
    // key, and its name is released while the key still points at it.
    var keptChildren = edit.Prev.Children.Where(c => next.Elements.ContainsKey(c.Key)).ToArray();
    foreach (var child in keptChildren)
      yield return DetachChildOp.Create(child.Key, prev);

    if (edit.Prev.XName != null)
      yield return UpdateNameOp.Create(edit.Key, new NameEdit(EditKind.Delete, edit.Prev.XName, null));

    yield return DetachChildOp.Create(edit.Key, prev);
    yield return CreateElementOp.Create(edit);
    yield return AttachChildOp.Create(edit.Key, next);

    if (edit.Next.IsAtomicFragment)
      yield break;

    if (edit.Next.XName != null)
      yield return UpdateNameOp.Create(edit.Key, new NameEdit(EditKind.Insert, null, edit.Next.XName));

    foreach (var operation in CreateMemberOperations(edit))
      yield return operation;

    foreach (var child in edit.Next.Children.Where(c => prev.Elements.ContainsKey(c.Key)))
      yield return AttachChildOp.Create(child.Key, next);
  }

  private static IEnumerable<Operation> CreateForUpdate(ElementEdit edit, XamlModel prev, XamlModel next)
  {
    // A change of text content rebuilds the element from its markup.
    if (edit.PropertyEdits.Any(p => p.AffectsTextContent()))
      yield return CreateElementOp.Create(edit);

    if (edit.NameEdit != null)
      yield return UpdateNameOp.Create(edit.Key, edit.NameEdit);

    foreach (var operation in CreateMemberOperations(edit))
      yield return operation;

    // Inserted and deleted children have element edits of their own; here only the children that
    // stay in the document but change their place are moved.
    foreach (var childEdit in edit.ChildEdits)
    {
      if (!prev.Elements.ContainsKey(childEdit.Key) || !next.Elements.ContainsKey(childEdit.Key))
        continue;

      yield return childEdit.Kind == EditKind.Delete
        ? DetachChildOp.Create(childEdit.Key, prev)
        : AttachChildOp.Create(childEdit.Key, next);
    }
  }

  private static IEnumerable<Operation> CreateMemberOperations(ElementEdit edit)
  {
    foreach (var propertyEdit in edit.PropertyEdits)
      yield return UpdatePropertyOp.Create(edit.Next, propertyEdit, edit.Prev);

    foreach (var eventEdit in edit.EventEdits)
      yield return UpdateEventOp.Create(edit.Key, eventEdit);
  }
}
