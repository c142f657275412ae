/*
 * Builds C# where-clauses for a documented element's generic type parameters and splices them into
 * quick documentation HTML. The entry point finds where the definition block closes and picks the
 * type parameters to describe. These come from one of three places: the type parameter behind a
 * variable's or field's type, the element's own type parameters, or a constructor's containing
 * type. Each constrained parameter becomes a styled "where T : ..." clause, and clauses after the
 * first are separated by a line break. Nothing changes when the language is not C#, the closing
 * tag is absent or no constraint exists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Providers;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.QuickDoc.CSharp
{
    internal static class GenericConstraintHelpers
    {
        /// <summary>
        /// Only the first occurrence is used, so the clauses end up inside the first definition's
        /// pre block.
        /// </summary>
        private const string DefinitionCloseTag = "</pre></div>";
        /// <summary>
        /// This cache is filled lazily by TypePresentationTextStyles and reused by every later
        /// call.
        /// </summary>
        private static DeclaredElementPresenterTextStyles? ourTypePresentationTextStyles;
        
        internal static bool TryInsertConstraintsIntoDefinition(RichText destinationHtml, IDeclaredElement? element,
            PsiLanguageType language)
        {
            var index = destinationHtml.Text.IndexOf(DefinitionCloseTag, StringComparison.InvariantCulture);

            if (index < 0)
                return false;

            // The "<br />" prefix puts the clauses on a new line under the signature.
            if (!TryFormatTypeParameterConstraints(element, language, "<br />", out var constraints))
                return false;

            // Inserting at the tag's index places the text before it. For example, "void
            // M<T>()</pre></div>" becomes "void M<T>()<br />where T : class</pre></div>".
            destinationHtml.Insert(index, constraints);

            return true;
        }
        
        private static bool TryFormatTypeParameterConstraints(IDeclaredElement? element, PsiLanguageType language, string prefix, [NotNullWhen(true)] out RichText? output)
        {
            output = null;

            if (!language.Is<CSharpLanguage>())
                return false;

            // This case is checked first. If the type is not a constrained type parameter, the
            // search falls through to the next cases.
            if (element is ITypeOwner typeOwner)
            {
                // E.g. local variable or field, which has a type of type parameter
                var typeParameter = typeOwner.Type.GetTypeElement<ITypeParameter>();
                if (typeParameter != null && HasConstraints(typeParameter))
                {
                    return TryFormatSingleTypeParameterConstraints(typeParameter, language, prefix, out output);
                }
            }

            // When this owner has parameters, its result is returned directly, even if it is
            // false. The constructor case is then not tried.
            if (element is ITypeParametersOwner typeParametersOwner)
            {
                // E.g. TypeMethod<T> or TypeClass<T>
                if (typeParametersOwner.TypeParameters is { Count: > 0 })
                {
                    return TryFormatMultipleTypeParameterConstraints(typeParametersOwner.TypeParameters, language, prefix, out output);
                }
            }


            if (element is IConstructor constructor && constructor.ContainingType is ITypeParametersOwner classOwner)
            {
                // Constructors don't have their own type parameters, but inherit from their containing type
                if (classOwner.TypeParameters is { Count: > 0 })
                {
                    return TryFormatMultipleTypeParameterConstraints(classOwner.TypeParameters, language, prefix, out output);
                }
            }

            return false;
        }

        private static bool TryFormatSingleTypeParameterConstraints(ITypeParameter typeParameter,
            PsiLanguageType language, string prefix, [NotNullWhen(true)] out RichText? output)
        {
            output = null;
            var keywordStyle = new TextStyle("MelbeTra Keyword");

            var constraints = new List<Appendable>();
            PopulateTypeParameterConstraints(constraints, typeParameter, language, keywordStyle);

            // HasConstraints can pass while this list is still empty, for example when every
            // constraint type presents as an empty name.
            if (constraints.Count == 0)
            {
                return false;
            }

            var formattedConstraint = AppendTypeParameterConstraints(new RichText(), constraints, typeParameter,
                keywordStyle);

            // Flattening with a space as newline keeps each clause on one line before the prefix
            // is added.
            output = formattedConstraint.PrepareText(flattenParagraphs: true, newLine: " ").Prepend(prefix);
            return true;
        }
        
        private static bool TryFormatMultipleTypeParameterConstraints(IList<ITypeParameter> typeParameters,
            PsiLanguageType language, string prefix, [NotNullWhen(true)] out RichText? output)
        {
            output = null;
            var keywordStyle = new TextStyle("MelbeTra Keyword");

            // Clauses follow declaration order, and unconstrained parameters are skipped. For M<T,
            // U> with T : class and U : new(), the output is "<br />where T : class<br />where U :
            // new()".
            foreach (var typeParameter in typeParameters)
            {
                if (!HasConstraints(typeParameter))
                    continue;

                var constraints = new List<Appendable>();
                PopulateTypeParameterConstraints(constraints, typeParameter, language, keywordStyle);
                if (constraints.Count == 0)
                    continue;

                var richText = AppendTypeParameterConstraints(new RichText(), constraints, typeParameter, keywordStyle)
                    .PrepareText(flattenParagraphs: true, newLine: " ");
                // The first clause takes the caller's prefix, and later clauses are joined with
                // "<br />", so each clause sits on its own line.
                if (output is null)
                {
                    output = richText.Prepend(prefix);
                }
                else
                {
                    output.Append(richText.Prepend("<br />"));
                }
            }

            return output is not null;
        }

        private static void PopulateTypeParameterConstraints<TConstraints>(TConstraints constraints, ITypeParameter typeParameter, PsiLanguageType language, TextStyle keywordStyle)
            where TConstraints : ICollection<Appendable>
        {
            // Only one primary keyword is emitted. Unmanaged is checked before struct because an
            // unmanaged parameter is also a value type.
            if (typeParameter.IsUnmanagedType)
                constraints.Add(new Appendable("unmanaged", keywordStyle));
            else if (typeParameter.IsValueType)
                constraints.Add(new Appendable("struct", keywordStyle));
            else if (typeParameter.IsReferenceType)
                constraints.Add(new Appendable("class", keywordStyle));
            else if (typeParameter.IsNotNullableValueOrReferenceType)
                constraints.Add(new Appendable("notnull", keywordStyle));

            // Type names are rendered with the shared text styles, so their identifiers are
            // colored like code.
            var style = TypePresentationStyle.Default with
            {
                TypeNameCompaction = new TypeNameCompaction(0),
                TextStyles = TypePresentationTextStyles
            };

            // Constraint types whose presentable name is empty are skipped rather than leaving a
            // blank entry between commas.
            foreach (var type in typeParameter.TypeConstraints)
            {
                var constraintTypeName = type.GetPresentableName(language, style);
                if (constraintTypeName is { Length: > 0 })
                    constraints.Add(Appendable.FromRichText(constraintTypeName));
            }

            // new() is left out for struct and unmanaged parameters, whose keyword already implies
            // a default constructor.
            if (typeParameter is { HasDefaultConstructor: true, IsValueType: false, IsUnmanagedType: false })
                constraints.Add(new Appendable("new()", keywordStyle));

            // This is appended last, which is the position C# requires for the allows ref struct
            // clause.
            if (typeParameter.AllowsByRefLikeType)
                constraints.Add(new Appendable("allows ref struct", keywordStyle));
        }
        
        private static RichText AppendTypeParameterConstraints<TConstraints>(RichText target, TConstraints constraints, ITypeParameter typeParameter, TextStyle keywordStyle)
            where TConstraints : IReadOnlyList<Appendable>
        {
            // The result has the shape "where T : a, b". The keyword and the parameter name are
            // styled, and the separators are plain.
            target.Append("where ", keywordStyle);
            
            var typeParameterStyle = new TextStyle("MelbeTra Type Parameter Identifier");
            target.Append(typeParameter.ShortName, typeParameterStyle);
            target.Append(" : ");

            for (var i = 0; i < constraints.Count; i++)
            {
                if (i > 0)
                    target.Append(", ");

                constraints[i].Append(target);
            }

            return target;
        }
        
        /// <summary>
        /// This quick filter mirrors PopulateTypeParameterConstraints, so parameters with nothing
        /// to show are skipped before any list is built.
        /// </summary>
        private static bool HasConstraints(ITypeParameter typeParameter)
        {
            return typeParameter.IsValueType ||
                typeParameter.IsReferenceType ||
                typeParameter.IsUnmanagedType ||
                typeParameter.IsNotNullableValueOrReferenceType ||
                typeParameter.HasDefaultConstructor ||
                typeParameter.AllowsByRefLikeType ||
                typeParameter.TypeConstraints.Count > 0;
        }
        
        /// <summary>
        /// The first access builds the styles and later calls reuse the cached instance.
        /// </summary>
        private static DeclaredElementPresenterTextStyles TypePresentationTextStyles => ourTypePresentationTextStyles ??= CreateTypePresentationTextStyles();

        /// <summary>
        /// The styles are frozen because one instance is shared by all calls through the static
        /// cache.
        /// </summary>
        private static DeclaredElementPresenterTextStyles CreateTypePresentationTextStyles()
        {
            return new DeclaredElementPresenterTextStyles
            {
                [DeclaredElementPresentationPartKind.Keyword] = new("MelbeTra Keyword"),
                [DeclaredElementPresentationPartKind.Class] = new("MelbeTra Class Identifier"),
                [DeclaredElementPresentationPartKind.Namespace] = new("MelbeTra Namespace Identifier"),
                [DeclaredElementPresentationPartKind.Method] = new("MelbeTra Method Identifier"),
                [DeclaredElementPresentationPartKind.Field] = new("MelbeTra Field Identifier"),
                [DeclaredElementPresentationPartKind.Property] = new("MelbeTra Property Identifier"),
                [DeclaredElementPresentationPartKind.Event] = new("MelbeTra Event Identifier"),
                [DeclaredElementPresentationPartKind.Parameter] = new("MelbeTra Parameter Identifier"),
                [DeclaredElementPresentationPartKind.Variable] = new("MelbeTra Local Variable Identifier")
            }.Freeze();
        }
        
        /// <summary>
        /// Holds either plain text with a style or prebuilt rich text. Non-empty rich text takes
        /// precedence when appended.
        /// </summary>
        private readonly record struct Appendable(string Text, TextStyle Style, RichText? RichText = null)
        {
            internal static Appendable FromRichText(RichText richText) => new(string.Empty, TextStyle.Default, richText);

            internal RichText Append(RichText target)
            {
                if (RichText is { Length: > 0 } richText)
                    return target.Append(richText);
                // Empty text appends nothing, so an Appendable made from empty rich text leaves
                // the target unchanged.
                return Text.Length > 0 ? target.Append(Text, Style) : target;
            }
        }
    }
}
