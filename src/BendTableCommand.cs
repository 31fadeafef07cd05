using Inventor;
using MELDERIA.TubePipe.Models;
using MELDERIA.TubePipe.Services;
using MELDERIA.TubePipe.Tables;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MELDERIA.TubePipe
{
    partial class BendTableCommand : ButtonCommand
    {
        /// <summary>
        /// Both constructors only pass through to the base. This overload also supplies standard
        /// and large icons.
        /// </summary>
        public BendTableCommand(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, System.Drawing.Image standardIcon, System.Drawing.Image largeIcon, ButtonDisplayEnum buttonDisplayType) : base(displayName, internalName, commandType, clientId, description, tooltip, standardIcon, largeIcon, buttonDisplayType)
        {
        }

        /// <summary>
        /// Overload that takes no icons.
        /// </summary>
        public BendTableCommand(string displayName, string internalName, CommandTypesEnum commandType, string clientId, string description, string tooltip, ButtonDisplayEnum buttonDisplayType) : base(displayName, internalName, commandType, clientId, description, tooltip, buttonDisplayType)
        {
        }

        /// <summary>
        /// Puts the bend table of the saved type on the active drawing. With no saved settings it is
        /// the standard table with absolute coordinates. Any exception is shown in a message box
        /// and does not propagate into the host.
        /// </summary>
        protected override void buttonDefinition_OnExecute(NameValueMap Context)
        {
            try
            {
                DrawingDocument drawing = (DrawingDocument)InventorApplication.ActiveDocument;
                SettingsM settings = ExportImportService.ImportSettingsJSON() ?? new SettingsM();
                List<Pipe> pipes = new BendDataCalculatorService().CollectBendData(drawing);

                // The second of SettingsVM's table types is the XYZ table.
                TableCreator tableCreator = settings.TableType == TemplateFactory.GetString(774)
                    ? new XYZTableCreator()
                    : new StandardTableCreator();

                if (!tableCreator.Export(pipes, out string errorMessage, drawing, settings.UseZeroCoordinates))
                {
                    MessageBox.Show(errorMessage);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "EBOM Pipe Utility Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
