using Inventor;
using System.Windows.Forms;

namespace MELDERIA.TubePipe
{
    partial class SelectionDictionary : DockingPaneOptions
    {
        /// <summary>
        /// Both constructors only pass through to the base. This overload also supplies standard
        /// and large icons.
        /// </summary>
        public SelectionDictionary(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, System.Drawing.Image standardIcon, System.Drawing.Image largeIcon, ButtonDisplayEnum buttonDisplayType) : base(displayName, internalName, commandType, clientId, description, tooltip, standardIcon, largeIcon, buttonDisplayType)
        {
        }

        /// <summary>
        /// Overload that takes no icons.
        /// </summary>
        public SelectionDictionary(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, ButtonDisplayEnum buttonDisplayType) : base(displayName, internalName, commandType, clientId, description, tooltip, buttonDisplayType)
        {
        }
    }
}
