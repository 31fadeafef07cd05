/*
 * Registers two button commands with the Inventor host when the add-in loads and places them in
 * its user interface. Activate stores the application object in a static field shared with
 * ButtonCommand, builds both commands under the add-in's Guid, then subscribes handlers to three
 * user-interface reset events; on the first load it calls the ribbon handler itself to create the
 * panel. Each reset handler finds a command bar, an environment or a ribbon tab by internal names
 * from TemplateFactory and adds the two buttons or the bar there. Deactivate unsubscribes the
 * command-bar and environment handlers, deletes the panel if one exists and releases the COM
 * application object.
 */
using System; 
using System.Runtime.InteropServices; 
using Inventor; 
using MessageBox = System.Windows.Forms.MessageBox;

namespace MELDERIA.TubePipe
{
    [Guid("963308E2-D850-466D-A1C5-503A2E171552")]
    public partial class AddInServer : ApplicationAddInServer
    {
        /// <summary>
        /// Static so other classes in the assembly can reach the host; it is set in Activate and
        /// set to null in Deactivate.
        /// </summary>
        internal static Application inventorApplication;
        private BendTableCommand bendTableCommand;
        private SettingsCommand settingsCommand;
        private UserInterfaceEvents userInterfaceEvents;
        private RibbonPanel ribbonPanel;
        private ComboBoxDefinitionSink_OnSelectEventHandler comboBoxSelectHandler;
        private ComboBoxDefinitionSink_OnSelectEventHandler secondComboBoxSelectHandler;
        /// <summary>
        /// The delegates are kept in fields so the same instances can be removed from the events in
        /// Deactivate.
        /// </summary>
        private UserInterfaceEventsSink_OnResetCommandBarsEventHandler resetCommandBarsHandler;
        private UserInterfaceEventsSink_OnResetEnvironmentsEventHandler resetEnvironmentsHandler;
        private UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler resetRibbonInterfaceHandler;

        public AddInServer()
        {
        }

        /// <summary>
        /// The host calls this when it loads the add-in. A failure reaches the host, which reports
        /// that the add-in failed to load. The ribbon panel is built on the first load only.
        /// </summary>
        public void Activate(ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            inventorApplication = addInSiteObject.Application;
            // Assigned before the two commands are built, so ButtonCommand already holds the host
            // when their constructors run.
            ButtonCommand.InventorApplication = inventorApplication;

            // Both commands are registered under the add-in's own Guid.
            string clientId = typeof(AddInServer).GUID.ToString("B").ToUpper();
            // The same resource image is passed for both icon sizes.
            bendTableCommand = new BendTableCommand("Bend Table", "MELDERIA.TubePipe.BendTable", CommandTypesEnum.kNonShapeEditCmdType,
                clientId, "Puts a bend table of the pipes on the active sheet", "Bend table", Resources.NewPipeModule, Resources.NewPipeModule,
                ButtonDisplayEnum.kAlwaysDisplayText);
            settingsCommand = new SettingsCommand("Settings", "MELDERIA.TubePipe.Settings", CommandTypesEnum.kNonShapeEditCmdType,
                clientId, "Chooses the bend table type", "Bend table settings", Resources.NewSettings1, Resources.NewSettings1,
                ButtonDisplayEnum.kAlwaysDisplayText);

            userInterfaceEvents = inventorApplication.UserInterfaceManager.UserInterfaceEvents;
            resetCommandBarsHandler = new UserInterfaceEventsSink_OnResetCommandBarsEventHandler(OnResetCommandBars);
            userInterfaceEvents.OnResetCommandBars += resetCommandBarsHandler;
            resetEnvironmentsHandler = new UserInterfaceEventsSink_OnResetEnvironmentsEventHandler(OnResetEnvironments);
            userInterfaceEvents.OnResetEnvironments += resetEnvironmentsHandler;
            resetRibbonInterfaceHandler = new UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler(OnResetRibbonInterface);
            userInterfaceEvents.OnResetRibbonInterface += resetRibbonInterfaceHandler;

            if (firstTime)
            {
                // The handler never reads its context argument, so passing null here is accepted.
                OnResetRibbonInterface(null);
            }
        }

        /// <summary>
        /// Any exception is caught and shown in a message box, so unloading reports no failure to
        /// the host.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                userInterfaceEvents.OnResetCommandBars -= resetCommandBarsHandler;
                userInterfaceEvents.OnResetEnvironments -= resetEnvironmentsHandler;
                resetCommandBarsHandler = null;
                resetEnvironmentsHandler = null;
                userInterfaceEvents = null;

                // ribbonPanel stays null if the ribbon handler never ran or failed before
                // panels.Add returned.
                if (ribbonPanel != null)
                {
                    ribbonPanel.Delete();
                }

                // The static field is cleared right after, so nothing may use inventorApplication
                // once Deactivate has run.
                Marshal.ReleaseComObject(inventorApplication);
                inventorApplication = null;
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }


        /// <summary>
        /// ExecuteCommand and Automation are members the ApplicationAddInServer interface requires;
        /// this add-in exposes no automation object.
        /// </summary>
        public void ExecuteCommand(int CommandID)
        {
        }

        public object Automation
        {
            get { return null; }
        }

        /// <summary>
        /// Walks the command bars from index 1, as the collection is 1-based, and adds both buttons
        /// only to the first bar whose internal name matches; if none matches, nothing is added.
        /// </summary>
        private void OnResetCommandBars(ObjectsEnumerator commandBars, NameValueMap context)
        {
            try
            {
                CommandBar commandBar;
                for (int i = 1; i <= commandBars.Count; i++)
                {
                    commandBar = (CommandBar)commandBars[i];
                    if (commandBar.InternalName != TemplateFactory.GetString(525))
                    {
                        continue;
                    }


                    // settingsCommand goes in before bendTableCommand here, which is the opposite
                    // of the ribbon order.
                    commandBar.Controls.AddButton(settingsCommand.ButtonDefinition,
                        ImageSerializer.GetInt32(68));
                    commandBar.Controls.AddButton(bendTableCommand.ButtonDefinition, ImageSerializer.GetInt32(72));
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Appends the command bar looked up by the same internal name that OnResetCommandBars
        /// fills to the panel bar of the first matching environment, then stops.
        /// </summary>
        private void OnResetEnvironments(ObjectsEnumerator environments, NameValueMap context)
        {
            try
            {
                Inventor.Environment environment;

                for (int i = 1; i <= environments.Count; i++)
                {
                    environment = (Inventor.Environment)environments[i];
                    if (environment.InternalName != TemplateFactory.GetString(590))
                    {
                        continue;
                    }


                    environment.PanelBar.CommandBarList.Add(inventorApplication.UserInterfaceManager.CommandBars[
                        TemplateFactory.GetString(525)
                    ]);
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Every call adds a new panel, and ribbonPanel keeps only the latest one. The boolean
        /// flags passed to Add and AddButton are ints from ImageSerializer compared with zero.
        /// </summary>
        private void OnResetRibbonInterface(NameValueMap context)
        {
            try
            {
                RibbonPanels panels = inventorApplication
                    .UserInterfaceManager.Ribbons[TemplateFactory.GetString(639)]
                    .RibbonTabs[TemplateFactory.GetString(648)].RibbonPanels;
                ribbonPanel = panels.Add(TemplateFactory.GetString(263), TemplateFactory.GetString(407),
                    TemplateFactory.GetString(448), "", ImageSerializer.GetInt32(88) != 0);
                CommandControls commandControls = ribbonPanel.CommandControls;
                // bendTableCommand is added before settingsCommand, which sets their order on the panel.
                commandControls.AddButton(bendTableCommand.ButtonDefinition, ImageSerializer.GetInt32(92) != 0,
                    ImageSerializer.GetInt32(96) != 0, "", ImageSerializer.GetInt32(100) != 0);
                commandControls.AddButton(settingsCommand.ButtonDefinition, ImageSerializer.GetInt32(104) != 0,
                    ImageSerializer.GetInt32(108) != 0, "", ImageSerializer.GetInt32(112) != 0);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
    }
}
