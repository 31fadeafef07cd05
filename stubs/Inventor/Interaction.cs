// Stand-in for the part of Autodesk Inventor's API that the add-in calls: an interactive pick.
// The events are raised as UserInterfaceManager.DoEvents delivers the actions that the host's
// side queued for the user.
using System.Collections.Generic;

namespace Inventor
{
    public enum MouseButtonEnum
    {
        kLeftMouseButton,
        kRightMouseButton
    }

    /// <summary>
    /// This enum is empty here, so the events give zero where Inventor passes the shift keys held.
    /// </summary>
    public enum ShiftStateEnum
    {
    }

    public enum SelectionDeviceEnum
    {
    }

    public enum SelectionFilterEnum
    {
        kAllEntitiesFilter
    }

    public class View
    {
    }

    public delegate void InteractionEventsSink_OnTerminateEventHandler();
    public delegate void SelectEventsSink_OnPreSelectEventHandler(ref object preSelectEntity, out bool doHighLight, ref ObjectCollection additionalEntities,
        SelectionDeviceEnum currentSelectionDevice, Point preSelectPoint, Point2d viewPosition, View graphicsView);
    public delegate void SelectEventsSink_OnSelectEventHandler(ObjectsEnumerator justSelectedEntities, SelectionDeviceEnum selectionDevice,
        Point modelPosition, Point2d viewPosition, View graphicsView);
    public delegate void MouseEventsSink_OnMouseClickEventHandler(MouseButtonEnum buttonPressed, ShiftStateEnum shiftKeys,
        Point modelPosition, Point2d viewPosition, View graphicsView);
    public delegate void KeyboardEventsSink_OnKeyDownEventHandler(int KeyCode, ShiftStateEnum shiftKeys);

    public class InteractionEvents
    {
        private readonly UserInterfaceManager userInterfaceManager;

        internal InteractionEvents(UserInterfaceManager userInterfaceManager)
        {
            this.userInterfaceManager = userInterfaceManager;
        }

        /// <summary>
        /// The text is only stored here, while Inventor shows it in its status bar.
        /// </summary>
        public string StatusBarText { get; set; }

        public SelectEvents SelectEvents { get; } = new SelectEvents();

        public MouseEvents MouseEvents { get; } = new MouseEvents();

        public KeyboardEvents KeyboardEvents { get; } = new KeyboardEvents();

        public event InteractionEventsSink_OnTerminateEventHandler OnTerminate;

        public void Start() => userInterfaceManager.ActiveInteraction = this;

        public void Stop()
        {
            if (userInterfaceManager.ActiveInteraction == this)
                userInterfaceManager.ActiveInteraction = null;
        }

        internal void Terminate()
        {
            Stop();
            OnTerminate?.Invoke();
        }

        /// <summary>
        /// A left click picks the highlighted entity; with none highlighted it does nothing. Any
        /// other button is a mouse click.
        /// </summary>
        internal void Click(MouseButtonEnum button)
        {
            if (button == MouseButtonEnum.kLeftMouseButton)
                SelectEvents.PickHighlighted();
            else
                MouseEvents.Click(button);
        }
    }

    public class SelectEvents
    {
        private readonly List<SelectionFilterEnum> selectionFilters = new List<SelectionFilterEnum>();
        private object highlighted;

        public ObjectsEnumerator SelectedEntities { get; } = new ObjectsEnumerator();

        public event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
        public event SelectEventsSink_OnSelectEventHandler OnSelect;

        /// <summary>
        /// Filters are stored but never applied: PointAt offers every entity to the handlers,
        /// whereas Inventor offers only the entities that pass the filters.
        /// </summary>
        public void AddSelectionFilter(SelectionFilterEnum filter) => selectionFilters.Add(filter);

        /// <summary>
        /// The entity is highlighted only when a handler asks for it.
        /// </summary>
        internal void PointAt(object entity)
        {
            bool doHighLight = false;
            ObjectCollection additionalEntities = null;
            // The device, point, view position and view come as default or null here, while
            // Inventor gives the pointer's real values.
            OnPreSelect?.Invoke(ref entity, out doHighLight, ref additionalEntities, default, null, null, null);
            highlighted = doHighLight ? entity : null;
        }

        internal void PickHighlighted()
        {
            if (highlighted == null)
                return;

            SelectedEntities.Add(highlighted);
            ObjectsEnumerator justSelectedEntities = new ObjectsEnumerator(highlighted);
            highlighted = null;
            OnSelect?.Invoke(justSelectedEntities, default, null, null, null);
        }
    }

    public class MouseEvents
    {
        public event MouseEventsSink_OnMouseClickEventHandler OnMouseClick;

        internal void Click(MouseButtonEnum button) => OnMouseClick?.Invoke(button, default, null, null, null);
    }

    public class KeyboardEvents
    {
        public event KeyboardEventsSink_OnKeyDownEventHandler OnKeyDown;

        internal void KeyDown(int keyCode) => OnKeyDown?.Invoke(keyCode, default);
    }
}
