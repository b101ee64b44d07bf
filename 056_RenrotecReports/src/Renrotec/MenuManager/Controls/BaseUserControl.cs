/*
 * Gives user controls an ErrorMessage property that raises ErrorMessageRaised with the new text on
 * every assignment, even a repeated or null value, whenever a handler is attached.
 */
using System.Windows.Forms;

namespace Renrotec.MenuManager.Controls
{
    public class BaseUserControl : UserControl
    {
        public event ErrorMessageChanged ErrorMessageRaised;

        private string _ErrorMessage;
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set { _ErrorMessage = value; if (ErrorMessageRaised != null) ErrorMessageRaised(_ErrorMessage); }
        }
    }
}
