// Stand-in for the part of Autodesk Inventor's API that the add-in calls: the application, its
// commands, ribbons and command bars, and the user's interaction. It is not Inventor: the user
// interface objects are plain containers, and what the user does is queued by the host's side.
using System;
using System.Collections.Generic;

namespace Inventor
{
    public interface ApplicationAddInServer
    {
        void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime);
        void Deactivate();
        void ExecuteCommand(int CommandID);
        object Automation { get; }
    }

    public class ApplicationAddInSite
    {
        public ApplicationAddInSite(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
    }

    public class Application
    {
        public Application()
        {
            CommandManager = new CommandManager(UserInterfaceManager);
        }

        /// <summary>
        /// The property is settable so the host's side can choose the document. In Inventor it is
        /// read-only and follows the document the user activates.
        /// </summary>
        public Document ActiveDocument { get; set; }

        public TransientGeometry TransientGeometry { get; } = new TransientGeometry();

        public UserInterfaceManager UserInterfaceManager { get; } = new UserInterfaceManager();

        public CommandManager CommandManager { get; }
    }

    public enum CommandTypesEnum
    {
        kNonShapeEditCmdType
    }

    public enum ButtonDisplayEnum
    {
        kAlwaysDisplayText
    }

    public delegate void ButtonDefinitionSink_OnExecuteEventHandler(NameValueMap Context);
    public delegate void ComboBoxDefinitionSink_OnSelectEventHandler(NameValueMap Context);
    public delegate void UserInterfaceEventsSink_OnResetCommandBarsEventHandler(ObjectsEnumerator CommandBars, NameValueMap Context);
    public delegate void UserInterfaceEventsSink_OnResetEnvironmentsEventHandler(ObjectsEnumerator Environments, NameValueMap Context);
    public delegate void UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler(NameValueMap Context);

    public class CommandManager
    {
        private readonly UserInterfaceManager userInterfaceManager;

        internal CommandManager(UserInterfaceManager userInterfaceManager)
        {
            this.userInterfaceManager = userInterfaceManager;
        }

        public ControlDefinitions ControlDefinitions { get; } = new ControlDefinitions();

        public InteractionEvents CreateInteractionEvents() => new InteractionEvents(userInterfaceManager);
    }

    public class ControlDefinitions
    {
        /// <summary>
        /// Only the two names are kept and the other arguments are ignored. The definition is also
        /// not added to the collection, as it is in Inventor.
        /// </summary>
        public ButtonDefinition AddButtonDefinition(string displayName, string internalName, CommandTypesEnum commandType, string clientId,
            string description, string toolTip, object standardIcon, object largeIcon, ButtonDisplayEnum buttonDisplay) =>
            new ButtonDefinition(displayName, internalName);
    }

    public class ButtonDefinition
    {
        internal ButtonDefinition(string displayName, string internalName)
        {
            DisplayName = displayName;
            InternalName = internalName;
        }

        public string DisplayName { get; }

        public string InternalName { get; }

        public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;

        /// <summary>
        /// The host's side: the user clicks the button.
        /// </summary>
        public void Execute() => OnExecute?.Invoke(new NameValueMap());
    }

    /// <summary>
    /// The host's side raises these when it resets its user interface.
    /// </summary>
    public class UserInterfaceEvents
    {
        public event UserInterfaceEventsSink_OnResetCommandBarsEventHandler OnResetCommandBars;
        public event UserInterfaceEventsSink_OnResetEnvironmentsEventHandler OnResetEnvironments;
        public event UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler OnResetRibbonInterface;

        public void ResetCommandBars(ObjectsEnumerator commandBars) => OnResetCommandBars?.Invoke(commandBars, new NameValueMap());

        public void ResetEnvironments(ObjectsEnumerator environments) => OnResetEnvironments?.Invoke(environments, new NameValueMap());

        public void ResetRibbonInterface() => OnResetRibbonInterface?.Invoke(new NameValueMap());
    }

    public class UserInterfaceManager
    {
        private readonly Queue<Action<InteractionEvents>> userActions = new Queue<Action<InteractionEvents>>();

        internal InteractionEvents ActiveInteraction { get; set; }

        public UserInterfaceEvents UserInterfaceEvents { get; } = new UserInterfaceEvents();

        /// <summary>
        /// Any name gives a new ribbon here, while Inventor has a fixed set of ribbons and fails on
        /// any other name.
        /// </summary>
        public NamedCollection<Ribbon> Ribbons { get; } = new NamedCollection<Ribbon>(name => new Ribbon(name));

        public NamedCollection<CommandBar> CommandBars { get; } = new NamedCollection<CommandBar>(name => new CommandBar(name));

        /// <summary>
        /// Delivers the user's next queued action to the running interaction, as the user acts one
        /// at a time. With nothing left queued, the host ends the interaction, as it does when the
        /// user starts another command.
        /// </summary>
        public void DoEvents()
        {
            if (ActiveInteraction == null)
                return;

            // Inventor's DoEvents only lets pending messages be handled and ends no interaction,
            // while here an empty queue ends it.
            if (userActions.Count == 0)
                ActiveInteraction.Terminate();
            else
                userActions.Dequeue()(ActiveInteraction);
        }

        /// <summary>
        /// The host's side: the user points at an entity.
        /// </summary>
        public void UserPointsAt(object entity) => userActions.Enqueue(interaction => interaction.SelectEvents.PointAt(entity));

        /// <summary>
        /// The host's side: the user clicks. A left click picks the highlighted entity, if any.
        /// </summary>
        public void UserClicks(MouseButtonEnum button) => userActions.Enqueue(interaction => interaction.Click(button));

        /// <summary>
        /// The host's side: the user presses a key.
        /// </summary>
        public void UserPressesKey(int keyCode) => userActions.Enqueue(interaction => interaction.KeyboardEvents.KeyDown(keyCode));
    }

    public class Ribbon
    {
        internal Ribbon(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }

        public NamedCollection<RibbonTab> RibbonTabs { get; } = new NamedCollection<RibbonTab>(name => new RibbonTab(name));
    }

    public class RibbonTab
    {
        internal RibbonTab(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }

        public RibbonPanels RibbonPanels { get; } = new RibbonPanels();
    }

    public class RibbonPanels : IndexedCollection<RibbonPanel>
    {
        /// <summary>
        /// Only the display name is kept, and the panel always goes last. Inventor also uses the
        /// internal name, the client id and the target panel to place it.
        /// </summary>
        public RibbonPanel Add(string displayName, string internalName, string clientId, string targetPanelInternalName, bool insertBeforeTargetPanel) =>
            Add(new RibbonPanel(this, displayName));
    }

    public class RibbonPanel
    {
        private readonly RibbonPanels parent;

        internal RibbonPanel(RibbonPanels parent, string displayName)
        {
            this.parent = parent;
            DisplayName = displayName;
        }

        public string DisplayName { get; }

        public CommandControls CommandControls { get; } = new CommandControls();

        public void Delete() => parent.Remove(this);
    }

    public class CommandControls : IndexedCollection<CommandControl>
    {
        /// <summary>
        /// The icon size, the text flag and the target control are ignored, and the button always
        /// goes last.
        /// </summary>
        public CommandControl AddButton(ButtonDefinition buttonDefinition, bool useLargeIcon, bool showText, string targetControlInternalName, bool insertBeforeTargetControl) =>
            Add(new CommandControl(buttonDefinition));
    }

    public class CommandControl
    {
        internal CommandControl(ButtonDefinition controlDefinition)
        {
            ControlDefinition = controlDefinition;
        }

        public ButtonDefinition ControlDefinition { get; }
    }

    public class CommandBar
    {
        internal CommandBar(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }

        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBarControls : IndexedCollection<CommandBarControl>
    {
        /// <summary>
        /// The position is ignored, and the control holds no link to the definition, unlike
        /// Inventor's control.
        /// </summary>
        public CommandBarControl AddButton(ButtonDefinition buttonDefinition, int before) => Add(new CommandBarControl());
    }

    public class CommandBarControl
    {
    }

    public class Environment
    {
        public Environment(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }

        public PanelBar PanelBar { get; } = new PanelBar();
    }

    public class PanelBar
    {
        public CommandBarList CommandBarList { get; } = new CommandBarList();
    }

    public class CommandBarList : IndexedCollection<CommandBar>
    {
        public new CommandBar Add(CommandBar commandBar) => base.Add(commandBar);
    }
}
