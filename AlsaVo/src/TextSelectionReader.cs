using System.Windows.Forms;

namespace AlsaVo
{
    /// <summary>
    /// Reads the text selected in the focused text control of the active window.
    /// </summary>
    public class TextSelectionReader
    {
        public string TryGetSelectedTextFromActiveControl()
        {
            Form form = Form.ActiveForm;
            TextBoxBase box = (form == null ? null : form.ActiveControl) as TextBoxBase;
            return box == null ? "" : box.SelectedText;
        }
    }
}
