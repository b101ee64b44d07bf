using System.Windows.Forms;
using Renrotec.WinApi.Objects;

namespace Renrotec.ManagementInspector.Forms
{
    /// <summary>
    /// A window holding panels for one server's user session.
    /// </summary>
    public class UserSessionForm : Form
    {
        public RenrotecServer Server { get; set; }
    }
}
