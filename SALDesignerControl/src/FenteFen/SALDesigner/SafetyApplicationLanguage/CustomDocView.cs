using System.Drawing;
using System.Windows.Forms;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Window of a diagram document: the designer's own window filling it, with a message bar
    /// above it that shows the group state message of the document's application in the
    /// application's colours, and is hidden while there is no message.
    /// </summary>
    internal class CustomDocView : UserControl
    {
        private readonly ModelingDocView mDocView;
        private readonly Label mMessage;

        public CustomDocView(ModelingDocView docView, Control designerWindow)
        {
            mDocView = docView;

            mMessage = new Label();
            mMessage.Dock = DockStyle.Top;
            mMessage.AutoSize = false;
            mMessage.Height = 24;
            mMessage.TextAlign = ContentAlignment.MiddleLeft;
            mMessage.Visible = false;

            if (designerWindow != null)
            {
                designerWindow.Dock = DockStyle.Fill;
                Controls.Add(designerWindow);
            }
            Controls.Add(mMessage);
        }

        /// <summary>
        /// Shows the message the model holds when the view is loaded.
        /// </summary>
        public void InitMessageFromModel()
        {
            UpdateMessage();
        }

        /// <summary>
        /// Takes the group state message and its colours over from the application.
        /// </summary>
        public void UpdateMessage()
        {
            ModelElement app = mDocView.DocData != null ? mDocView.DocData.RootElement as SafetyApplication : null;
            string text = app != null ? GetValue(app, SafetyApplicationBase.GroupStateMessageDomainPropertyId) as string : null;

            mMessage.Text = text ?? string.Empty;
            mMessage.Visible = !string.IsNullOrEmpty(text);
            if (mMessage.Visible)
            {
                object backColor = GetValue(app, SafetyApplicationBase.GroupStateMessageBackColorDomainPropertyId);
                object foreColor = GetValue(app, SafetyApplicationBase.GroupStateMessageForeColorDomainPropertyId);
                mMessage.BackColor = backColor is Color ? (Color)backColor : SystemColors.Info;
                mMessage.ForeColor = foreColor is Color ? (Color)foreColor : SystemColors.InfoText;
            }
        }

        private static object GetValue(ModelElement element, System.Guid propertyId)
        {
            DomainPropertyInfo property = element.Store.DomainDataDirectory.FindDomainProperty(propertyId);
            return property != null ? property.GetValue(element) : null;
        }
    }
}
