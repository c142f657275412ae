/*
 * Abstracts the report UI's dialogs: a yes/no question, an error message, and an export dialog
 * returning a string.
 */
namespace JetBrains.dotCover.Interactive.Core.Reporting.Presenters.Interface
{
    public interface IReportDialogsPresenter
    {
        bool ShowYesNoDialog(string message);
        void ShowErrorDialog(string errorMessage);
        string ShowExportDialog(string presentName, string initFilename, string initDirectory, string defaultExtension);
    }
}
