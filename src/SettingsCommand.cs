/*
 * Button command that opens the settings window as a modal dialog. The click handler blocks until
 * the window closes. Any exception is shown in an error box and does not propagate into Inventor.
 */
using Inventor;
using MELDERIA.TubePipe.Views;
using System;
using System.Windows.Forms;

namespace MELDERIA.TubePipe
{
    class SettingsCommand : ButtonCommand
    {
        public SettingsCommand(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, System.Drawing.Image standardIcon, System.Drawing.Image largeIcon, ButtonDisplayEnum buttonDisplayType) : base(displayName, internalName, commandType, clientId, description, tooltip, standardIcon, largeIcon, buttonDisplayType)
        {
        }

        public SettingsCommand(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, ButtonDisplayEnum buttonDisplayType) : base(displayName, internalName, commandType, clientId, description, tooltip, buttonDisplayType)
        {
        }

        protected override void buttonDefinition_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                // ShowDialog returns only after the window is closed, and its result is not read
                // here.
                new Settings().ShowDialog();
            }
            //Catch any excepctions
            catch (Exception ex)
            {
                // Shows both the message and the stack trace, under the same caption the bend
                // table command uses.
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "EBOM Pipe Utility Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
