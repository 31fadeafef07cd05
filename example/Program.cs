using System;
using Inventor;
using MELDERIA.TubePipe;

/// <summary>
/// Does Inventor's part and no more: hands the stand-in application to the add-in, as Inventor
/// does when it loads it, and prints the ribbon panels and buttons that the add-in placed.
/// </summary>
internal static class Program
{
    private static int Main()
    {
        Application application = new Application();
        AddInServer addInServer = new AddInServer();
        try
        {
            addInServer.Activate(new ApplicationAddInSite(application), true);
        }
        catch (Exception e)
        {
            Console.WriteLine("The add-in failed to load: " + e.GetType().Name + ": " + e.Message);
            return 1;
        }

        foreach (Ribbon ribbon in application.UserInterfaceManager.Ribbons)
            foreach (RibbonTab tab in ribbon.RibbonTabs)
                foreach (RibbonPanel panel in tab.RibbonPanels)
                {
                    Console.WriteLine(ribbon.InternalName + " / " + tab.InternalName + " / " + panel.DisplayName);
                    foreach (CommandControl control in panel.CommandControls)
                        Console.WriteLine("  " + control.ControlDefinition.DisplayName);
                }

        addInServer.Deactivate();
        return 0;
    }
}
