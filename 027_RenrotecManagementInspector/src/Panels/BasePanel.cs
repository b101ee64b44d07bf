/*
 * Gives derived panels the server object of the form that hosts them, plus empty virtual hooks for
 * session-detail updates and filtering that subclasses may override.
 */
using System;
using System.Windows.Forms;
using Renrotec.ManagementInspector.Forms;
using Renrotec.WinApi.Objects;

namespace Renrotec.ManagementInspector.Panels
{
    public class BasePanel : UserControl
    {

        /// <summary>
        /// Resolved afresh on every read from the hosting form: a Main or UserSessionForm supplies
        /// its own Server, while any other host, or no host yet, yields null.
        /// </summary>
        public RenrotecServer Server 
        {
            get
            {
                RenrotecServer retVal = null;

                if (MainForm is Main)
                {
                    retVal = ((Main) MainForm).Server;
                }

                if (MainForm is UserSessionForm)
                {
                    retVal = ((UserSessionForm) MainForm).Server;
                }
                return retVal;
            }
        }

        public Form MainForm {get { return FindForm(); }}


        protected virtual void Connection_SessionDetailsUpdated(object sender, EventArgs e)
        {
        }
       
        protected virtual void ApplyFilters()
        {
        }

        protected virtual void ClearFilters()
        {
        }

        /// <summary>
        /// Starts true for every panel, and nothing here resets it.
        /// </summary>
        protected bool isFirstLoad = true;
    }
}
