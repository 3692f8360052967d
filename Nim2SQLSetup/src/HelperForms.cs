/*
 * This class implements the InputBox inspired from VB6 used to exchange a single line
 * of text to and from the caller.
 * 
*/
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Nim2SQLSetup
{
    public static class HelperForms
    {
        /// <summary>
        /// Shows a modal one-line prompt and returns the edited text on OK. Any other result,
        /// including closing the window, returns the value passed in, unchanged. A null value
        /// starts the box empty.
        /// </summary>
        public static string InputBox(string title, string promptText, string value ) {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text        = title;
            label.Text       = promptText;
            textBox.Text     = ( value == null ? "" : value );

            buttonOk.Text    = "OK";
            buttonCancel.Text= "Cancel";
            buttonOk.DialogResult     = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds     (9, 20, 372, 13);
            textBox.SetBounds   (12, 36, 372, 40);
            buttonOk.SetBounds  (228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize    = true;
            textBox.Anchor    = textBox.Anchor | AnchorStyles.Right;
            // Multiline lets the 40-pixel height set above take effect.
            textBox.Multiline = true;
            buttonOk.Anchor   = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor   = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize   = new Size( 396, 107 );
            form.Controls.AddRange( new Control[] { label, textBox, buttonOk, buttonCancel } );
            // The width is the larger of 300 and the label's right edge plus 10. A 200-pixel label
            // at x 9 ends at 209, giving 219, so 300 wins.
            form.ClientSize   = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle       = FormBorderStyle.FixedDialog;
            form.StartPosition         = FormStartPosition.CenterScreen;
            form.MinimizeBox  = false;
            form.MaximizeBox  = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            string sResult = (form.ShowDialog() == DialogResult.OK? textBox.Text : value);
            form.Dispose();
            return sResult;
        }
    }
}
