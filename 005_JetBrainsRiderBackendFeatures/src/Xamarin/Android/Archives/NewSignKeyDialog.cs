/*
 * Builds the OK/Cancel dialog for creating a new Android signing key. A private view model holds
 * one reactive property per form field; the editor grid binds text boxes, a spinner and two
 * password boxes to those properties, each with validation rules. On OK, the property values go to
 * AndroidPackingTools.CreateKey. The keystore path it returns and the passphrase it outputs are
 * then handed to onSuccess. Two extra pieces of validation tie several fields together: a label
 * requiring at least one distinguished-name field, and a password confirmation that is rechecked
 * whenever either password changes.
 */
using System;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.UI.Validation;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Util;
using static JetBrains.Rider.Model.UIAutomation.BeDialogControlBox;
using static JetBrains.Rider.Model.UIAutomation.DialogLayoutPersistenceMode;
using static JetBrains.Rider.Model.UIAutomation.HeaderStyle;
using static JetBrains.Rider.Model.UIAutomation.UpdateSourceTrigger;
using static JetBrains.Rider.Model.UIAutomation.ValidationStates;
using static JetBrains.Rider.Model.UIAutomation.ValidationStyle;
using static JetBrains.Diagnostics.Assertion;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
    public static class NewSignKeyDialog
    {
        public static BeDialog CreateNewKeyDialog(Lifetime lifetime, IShellLocks locks,
            Action<FileSystemPath, /* new keystore file */ string /* passphrase of new key */> onSuccess)
        {
            var viewModel = new NewKeyInfoViewModel(lifetime);
            var createNewKeyEditor = CreateNewKeyEditor(lifetime, viewModel, locks);
            // The dialog is registered under the id NewKeyDialog with the Persist and Remember
            // layout flags, and Cancel does nothing.
            return createNewKeyEditor.GetBeOkCancelDialog(lifetime, "NewKeyDialog",
                () => onSuccess(AndroidPackingTools.CreateKey(viewModel.Alias.Value, viewModel.Password.Value,
                    TimespanFromYears(viewModel.Validity.Value), viewModel.CommonName.Value, viewModel.OrganisationalUnit.Value,
                    viewModel.Organisation.Value, viewModel.Locality.Value, viewModel.State.Value, viewModel.CountryCode.Value,
                    out var passphrase), passphrase),
                EmptyAction.Instance, DialogModality.Global, Strings.CreateNewCertificate_Caption,
                BeControlSizes.GetSize(BeControlSizeType.MEDIUM, BeControlSizeType.HUGE),
                true, Persist | Remember, NoIcon);
        }
        
        /// <summary>
        /// Converts years to the real span from now, so leap days count. One year spanning a
        /// February 29 is 366 days, otherwise 365. Zero, which the spinner allows, or any negative
        /// value gives TimeSpan.Zero.
        /// </summary>
        private static TimeSpan TimespanFromYears(int yearsCount)
        {
            if (yearsCount <= 0) return TimeSpan.Zero;
            var now = DateTime.Now;
            return now.AddYears(yearsCount) - now;
        }

        /// <summary>
        /// Every field starts empty except Validity, which defaults to 30 years.
        /// </summary>
        private class NewKeyInfoViewModel
        {
            public NewKeyInfoViewModel(Lifetime lifetime)
            {
                Alias = new Property<string>(lifetime, "Alias", string.Empty);
                Password = new Property<string>(lifetime, "Password", string.Empty);
                Validity = new Property<int>(lifetime, "Validity", 30);
                CommonName = new Property<string>(lifetime, "CommonName", string.Empty);
                OrganisationalUnit = new Property<string>(lifetime, "OrganisationalUnit", string.Empty);
                Organisation = new Property<string>(lifetime, "Organisation", string.Empty);
                Locality = new Property<string>(lifetime, "Locality", string.Empty);
                State = new Property<string>(lifetime, "State", string.Empty);
                CountryCode = new Property<string>(lifetime, "CountryCode", string.Empty);
            }

            public Property<string> CountryCode { get; }
            public Property<string> State { get; }
            public Property<string> Locality { get; }
            public Property<string> Organisation { get; }
            public Property<string> OrganisationalUnit { get; }
            public Property<string> CommonName { get; }
            public Property<int> Validity { get; }
            public Property<string> Password { get; }
            public Property<string> Alias { get; }
        }

        /// <summary>
        /// Alias must be non-empty, and the validity spinner runs from 0 to 100 in steps of 1. The
        /// validation label sits above the six optional fields it checks.
        /// </summary>
        private static BeSpanGrid CreateNewKeyEditor(Lifetime lifetime, NewKeyInfoViewModel viewModel, IShellLocks locks)
        {
            var validationLabel = CreateAdditionalInfoValidationLabel(lifetime, viewModel, locks);
            var (passwordBox, passwordConfirmationBox) = GetPasswordBoxWithConfirmation(lifetime, viewModel.Password);

            var editor = BeControls.GetGrid()
                .AddElements(
                    BeControls.GetHeader(Strings.SigningCertificateData_Text),
                    viewModel.Alias.GetBeTextBox(lifetime, false, Validating)
                        .WithTextNotEmpty(lifetime)
                        .WithDescription(Strings.Alias_Text),
                    passwordBox.WithDescription(Strings.Password_Text),
                    passwordConfirmationBox.WithDescription(Strings.PasswordConfirm_Text),
                    viewModel.Validity.GetBeSpinner(lifetime, 0, 100, 1)
                        .WithDescription(Strings.ValidityYears_Text),
                    BeStyleExtensions.WithMargin(BeControls.GetHeader(Strings.AdditionalData_Text), BeMargins.Create(0, 5, 0, 0)),
                    validationLabel,
                    viewModel.CommonName.GetBeTextBox(lifetime, false, Validating)
                        .WithDescription(Strings.FirstAndLastName_Text),
                    viewModel.OrganisationalUnit.GetBeTextBox(lifetime, false, Validating)
                        .WithDescription(Strings.OrganisationalUnit_Text),
                    viewModel.Organisation.GetBeTextBox(lifetime, false, Validating)
                        .WithDescription(Strings.Organisation_Text),
                    viewModel.Locality.GetBeTextBox(lifetime, false, Validating)
                        .WithDescription(Strings.City_Text),
                    viewModel.State.GetBeTextBox(lifetime, false, Validating)
                        .WithDescription(Strings.State_Text),
                    viewModel.CountryCode.GetBeTextBox(lifetime, false, Validating)
                        .WithDescription(Strings.Country2CharactersCode_Text)
                );

           // Two columns: descriptions take their natural width and the controls fill the rest.
           return editor.WithColumnsFeelingLucky("auto, *");
        }

        private static BeValidationLabel CreateAdditionalInfoValidationLabel(Lifetime lifetime, NewKeyInfoViewModel viewModel,
            IShellLocks locks)
        {
            // string.Concat merges the six distinguished-name fields into one string, which is
            // recomputed whenever any of them changes.
            var mergedProperty = new[]
            {
                viewModel.CommonName, viewModel.OrganisationalUnit, viewModel.Organisation, viewModel.Locality, viewModel.State,
                viewModel.CountryCode
            }.Compose<string, string>(lifetime, string.Concat);
            
            // The rule fails only when every field is empty or whitespace. All six empty gives an
            // empty string and the error; a State of "CA" alone passes.
            var validationLabel = BeControls.GetValidationLabel(mergedProperty, lifetime)
                .WithValidationRule(lifetime, x => !x.IsNullOrWhitespace(), Strings.EnterAtLeastOneOfTheFollowing_Text, Validating, null, l => l.Text);

            // The queued action fires an immediate validation, so the label is checked without
            // waiting for the first edit.
            locks.ReentrancyGuard.Queue("revalidation", () => 
                validationLabel.Revalidate.Fire(ValidationTrigger.Immediate)); 
            
            return validationLabel;
        }

        /// <summary>
        /// The confirmation value lives in its own property outside the view model, so only the
        /// original password reaches CreateKey.
        /// </summary>
        private static (BePasswordTextBox password, BePasswordTextBox confirmationBox) GetPasswordBoxWithConfirmation(
            Lifetime lifetime, IProperty<string> originPasswordProperty)
        {
            var confirmationPasswordProperty = new Property<string>(lifetime, "Password", string.Empty);

            // A password shorter than 6 characters fails, and so does a null value, because
            // null?.Length >= 6 is false.
            var originPasswordBox = BeControls.GetBePasswordTextBox(lifetime, originPasswordProperty)
                .WithValidationRule(lifetime, v => originPasswordProperty.Value?.Length >= 6, Strings.PasswordShouldNotBeLessThan6Characters_Text,  Validating, null, null);

            // The confirmation must equal the password exactly, as an ordinal string comparison.
            var passwordConfirmationBox = BeControls.GetBePasswordTextBox(lifetime, confirmationPasswordProperty)
                .WithValidationRule(lifetime, v => v == originPasswordProperty.Value, Strings.PasswordsMustMatch_Text, Validating, null, null);
                
            // Editing the confirmation rechecks only the confirmation box. Editing the password
            // rechecks both boxes, because the match rule reads the password.
            confirmationPasswordProperty.Change.Advise_HasNew(lifetime, () => Revalidate(passwordConfirmationBox));
            originPasswordProperty.Change.Advise_HasNew(lifetime, () =>
            {
                Revalidate(originPasswordBox);
                Revalidate(passwordConfirmationBox);
            });

            return (originPasswordBox, passwordConfirmationBox);
        }

        /// <summary>
        /// Boxes that are not yet bound are skipped, so no validation is fired on them.
        /// </summary>
        private static void Revalidate(BePasswordTextBox bePasswordTextBox)
        {
            if (bePasswordTextBox.IsBound)
                bePasswordTextBox.Revalidate.Fire(ValidationTrigger.Immediate);
        }
    }
}
