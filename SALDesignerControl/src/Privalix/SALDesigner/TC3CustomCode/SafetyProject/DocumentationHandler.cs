/*
 * Relays a print-document dialog to subscribers: a caller passes the dialog to
 * PrintDocumentDialogChanged, which wraps it in PrintDocumentDialogChangedEventArgs and raises
 * OnPrintDocumentDialogChanged, with this handler as the sender.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
  public class DocumentationHandler
  {
    #region Private attributes

    /// <summary>
    /// Assigned once by the constructor.
    /// </summary>
    private SafetyProjectNode mSafetyProjectNode;

    #endregion Private attributes

    #region Public objects

    public event EventHandler<PrintDocumentDialogChangedEventArgs> OnPrintDocumentDialogChanged;

    #endregion Public objects

    #region Ctor

    public DocumentationHandler(SafetyProjectNode safetyProjectNode)
    {
      mSafetyProjectNode = safetyProjectNode;
    }

    #endregion Ctor

    #region Public methods

    public void PrintDocumentDialogChanged(FenteFen.SALDesigner.SafetyApplicationLanguage.PrintDocumentDialog printDocumentDialog)
    {
      // The null-conditional call makes this a no-op when nothing is subscribed; the dialog is
      // passed on as given, even when it is null.
      OnPrintDocumentDialogChanged?.Invoke(this, new PrintDocumentDialogChangedEventArgs(printDocumentDialog));
    }

    #endregion Public methods
  }

  public class PrintDocumentDialogChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The private setter means handlers can read the dialog but cannot replace it after
    /// construction.
    /// </summary>
    public FenteFen.SALDesigner.SafetyApplicationLanguage.PrintDocumentDialog PrintDocumentDialog { get; private set; }

    public PrintDocumentDialogChangedEventArgs(FenteFen.SALDesigner.SafetyApplicationLanguage.PrintDocumentDialog printDocumentDialog)
    { 
      PrintDocumentDialog = printDocumentDialog;
    }
  }
}
