using System;
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// User table of the target systems that keep users without access rights per user (EL6900,
    /// EL6930): the name column only, the administrator first, then each user read from the
    /// device.
    /// </summary>
    public class UserAdministrationTablePageEL6900 : UserAdministrationTablePage
    {
        public UserAdministrationTablePageEL6900(SafetyProjectDocument safetyProjectDocument, Boolean hasTable)
            : base(safetyProjectDocument, hasTable)
        {
            // The base draws the header only for a page without a user list.
            if (hasTable)
            {
                DrawHeader();
            }
        }

        protected override void DrawTable()
        {
            List<String> users = new List<String>() { Resources.GetString("PDF_Administrator") };
            List<String> deviceUsers = SafetyProjectDocument.TscEdit.AdsCommunicator.GetCurrentUserList();
            if (deviceUsers != null)
            {
                users.AddRange(deviceUsers);
            }

            foreach (String user in users)
            {
                PdfLinkBaseInfo linkbaseInfo = new PdfLinkBaseInfo
                {
                    ColumnRects = new List<XRect>() { new XRect(45, EndOfHeaderLine, 760, 20) }
                };
                PdfLinkBase userRow = new PdfLinkBase
                {
                    LinkObject = true,
                    LinkObjectText = user,
                    IsComboBox = false
                };
                linkbaseInfo.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { userRow }));

                _table.SplitString(linkbaseInfo);
                _table.DrawTable();
            }
            if (_table.IsDraw)
            {
                _table.AddPage();
            }
        }
    }
}
