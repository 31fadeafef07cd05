/*
 * Wraps an Inventor button definition so a derived command only has to supply its click action.
 * Each public constructor funnels into the private one, which registers the button with the
 * command manager of the shared static application and hooks its execute event to the abstract
 * handler. The icon constructor converts both images to pictures first; the other leaves both icon
 * arguments as System.Type.Missing. InventorApplication must be assigned before any command is
 * constructed, because the private constructor reads it.
 */
using Inventor;
using MELDERIA.TubePipe.Utils;

namespace MELDERIA.TubePipe
{
    abstract partial class ButtonCommand
    {
        /// <summary>
        /// Static, so one application reference is shared by every command instance.
        /// </summary>
        private static Application _inventorApplication;
        private ButtonDefinition _buttonDefinition;
        private ButtonDefinitionSink_OnExecuteEventHandler buttonDefinition_OnExecute_Handler;

        /// <summary>
        /// Creates the button with both icons, each turned into an IPictureDisp first.
        /// </summary>
        protected ButtonCommand(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, System.Drawing.Image standardIcon, System.Drawing.Image largeIcon, ButtonDisplayEnum buttonDisplayType)
            : this(displayName, internalName, commandType, clientId, description, tooltip, ImageToPictureConverter.Convert(standardIcon), ImageToPictureConverter.Convert(largeIcon), buttonDisplayType)
        {
        }

        /// <summary>
        /// For buttons without icons: both optional picture arguments are passed as
        /// System.Type.Missing.
        /// </summary>
        protected ButtonCommand(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, ButtonDisplayEnum buttonDisplayType)
            : this(displayName, internalName, commandType, clientId, description, tooltip, System.Type.Missing, System.Type.Missing, buttonDisplayType)
        {
        }

        /// <summary>
        /// A click on the button runs the derived command.
        /// </summary>
        private ButtonCommand(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, object standardIcon, object largeIcon, ButtonDisplayEnum buttonDisplayType)
        {
            // Reads the static application, so a null InventorApplication makes this line throw
            // and no button is created.
            _buttonDefinition = InventorApplication.CommandManager.ControlDefinitions.AddButtonDefinition(displayName, internalName, commandType, clientId, description, tooltip, standardIcon, largeIcon, buttonDisplayType);
            // The delegate is kept in a field, so it stays referenced for as long as the command
            // object lives.
            buttonDefinition_OnExecute_Handler = new ButtonDefinitionSink_OnExecuteEventHandler(buttonDefinition_OnExecute);
            _buttonDefinition.OnExecute += buttonDefinition_OnExecute_Handler;
        }

        /// <summary>
        /// Runs on every click of the button; each derived command puts its action here.
        /// </summary>
        protected abstract void buttonDefinition_OnExecute(NameValueMap Context);

        public static Application InventorApplication { set { _inventorApplication = value; } get { return _inventorApplication; } }
        public ButtonDefinition ButtonDefinition { get { return _buttonDefinition; } }
    }
}
