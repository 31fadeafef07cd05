using Inventor;

namespace MELDERIA.TubePipe
{
    abstract partial class DockingPaneOptions
    {
        /// <summary>
        /// Static, so every command derived from this class shares one Application.
        /// </summary>
        private static Application _inventorApplication;
        private ButtonDefinition _buttonDefinition;
        private ButtonDefinitionSink_OnExecuteEventHandler buttonDefinition_OnExecute_Handler;

        /// <summary>
        /// Each derived command supplies what its toolbar button does when clicked.
        /// </summary>
        protected abstract void buttonDefinition_OnExecute(NameValueMap Context);

        public static Application InventorApplication { set { _inventorApplication = value; } get { return _inventorApplication; } }
        public ButtonDefinition ButtonDefinition { get { return _buttonDefinition; } }
    }
}
