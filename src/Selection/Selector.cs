/*
 * Runs a blocking, interactive pick in the Inventor window and returns what the user selected. The
 * public methods store an optional validation callback and call Select. Select creates
 * InteractionEvents, applies the filters, hooks the handlers and starts the interaction, then
 * pumps host events until some handler sets _stopWaiting. The handlers share three fields:
 * _stopWaiting ends the wait, _resultEvaluation marks multi-select mode and _validationCallback
 * decides highlighting in OnPreSelect. Release and CancelEvent clear the mode and the callback, so
 * each call starts without them.
 */
using System;
using System.Collections.Generic;
using Inventor;

namespace MELDERIA.TubePipe.Selection
{
    public partial class Selector
    {
        /// <summary>
        /// GetKeyState from user32 reports the state of a virtual key; IsControlPressed reads its
        /// high bit.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Winapi)]
        static extern short GetKeyState(int keyCode);

        #region Private Variables

        /// <summary>
        /// Wait flag polled by Select; Initialize clears it and the handlers set it.
        /// </summary>
        private bool _stopWaiting;

        private bool _keepSelecting;

        private Application _application;

        private Point _moveToPoint;

        /// <summary>
        /// True only while GetSelections runs; it lets Ctrl keep the pick open.
        /// </summary>
        private bool _resultEvaluation;

        /// <summary>
        /// Decides, for each hovered entity, whether it is highlighted and so can be picked.
        /// </summary>
        private IsValidForSelection _validationCallback = null;

        /// <summary>
        /// Standard Windows virtual-key codes for Ctrl and Shift.
        /// </summary>
        private const int VK_CONTROL = 0x11;

        private const int VK_SHIFT = 0x10;

        #endregion Private Variables

        #region Constructor

        public Selector(Application app)
        {
            _application = app;
        }

        #endregion Constructor

        #region Public Methods

        public object GetFirstSelection(IList<SelectionFilterEnum> SelectionFilters, string statusbarText, IsValidForSelection validateCallback)
        {
            // Stored before selecting because OnPreSelect reads it during the wait.
            _validationCallback = validateCallback;

            return GetFirstSelection(SelectionFilters, statusbarText);
        }

        public ObjectsEnumerator GetSelections(IList<SelectionFilterEnum> SelectionFilters, string statusbarText, IsValidForSelection validateCallback)
        {
            _validationCallback = validateCallback;

            return GetSelections(SelectionFilters, statusbarText);
        }

        #endregion Public Methods

        #region Selection

        /// <summary>
        /// Returns the first selected entity, or null when nothing was selected.
        /// </summary>
        private object GetFirstSelection(IList<SelectionFilterEnum> SelectionFilters, string statusbarText)
        {
            ObjectsEnumerator selectedEntities = Select(SelectionFilters, statusbarText);

            // Inventor collections are 1-based, so index 1 is the first entity.
            return selectedEntities.Count > 0 ? selectedEntities[1] : null;
        }

        /// <summary>
        /// Multiple selection: Ctrl keeps the selection open and Return reopens it.
        /// </summary>
        private ObjectsEnumerator GetSelections(IList<SelectionFilterEnum> SelectionFilters, string statusbarText)
        {
            // Turns on multi-select mode; Release turns it off again.
            _resultEvaluation = true;

            return Select(SelectionFilters, statusbarText);
        }

        /// <summary>
        /// Runs the interaction and pumps the host's events until the wait ends.
        /// </summary>
        private ObjectsEnumerator Select(IList<SelectionFilterEnum> SelectionFilters, string statusbarText)
        {
            InteractionEvents interactionEvents = _application.CommandManager.CreateInteractionEvents();

            foreach (SelectionFilterEnum selectionFilter in SelectionFilters)
            {
                interactionEvents.SelectEvents.AddSelectionFilter(selectionFilter);
            }

            interactionEvents.SelectEvents.OnPreSelect += _interactionEvents_OnPreSelect;
            interactionEvents.SelectEvents.OnSelect += _interactionEvents_OnSelect;
            interactionEvents.MouseEvents.OnMouseClick += _interactionEvents_OnClick;
            interactionEvents.KeyboardEvents.OnKeyDown += _interactionEvents_OnKeyDown;
            interactionEvents.OnTerminate += _interactionEvents_OnTerminate;

            Initialize(interactionEvents, statusbarText);

            // Select returns only after a handler or CancelEvent sets _stopWaiting.
            while (!_stopWaiting)
            {
                _application.UserInterfaceManager.DoEvents();
            }

            // Read before Release stops the interaction.
            ObjectsEnumerator selectedEntities = interactionEvents.SelectEvents.SelectedEntities;
            Release(interactionEvents);

            return selectedEntities;
        }

        #endregion Selection

        #region Events

        /// <summary>
        /// When OnClick event fired,
        /// if Left Mouse button pressed, Stop.
        /// else Cancel input.
        /// </summary>
        /// <param name="buttonPressed">Selection action type</param>
        /// <param name="shiftKeys">for multi selection control</param>
        /// <param name="modelPosition">Move to</param>
        /// <param name="graphicsView">related object</param>
        private void _interactionEvents_OnClick(MouseButtonEnum buttonPressed,
                                                ShiftStateEnum shiftKeys,
                                                Point modelPosition,
                                                Point2d viewPosition,
                                                View graphicsView)
        {
            if (buttonPressed == MouseButtonEnum.kLeftMouseButton)
            {
                // Keeps the clicked model point and ends the wait; right or middle clicks cancel
                // instead.
                _moveToPoint = modelPosition;
                _stopWaiting = true;
            }
            else
                CancelEvent();
        }

        /// <summary>
        /// When PreSelect event fired, control selection validation
        /// </summary>
        /// <param name="preSelectEntity">which object</param>
        private void _interactionEvents_OnPreSelect(ref object preSelectEntity,
                                                    out bool doHighLight,
                                                    ref ObjectCollection additionalEntities,
                                                    SelectionDeviceEnum currentSelectionDevice,
                                                    Point preSelectPoint,
                                                    Point2d viewPosition,
                                                    View graphicsView)
        {
            //not selectable
            doHighLight = false;
            try
            {
                // Without a callback nothing is highlighted, and an exception from the callback
                // counts as not selectable.
                if (_validationCallback != null)
                {
                    doHighLight = _validationCallback(preSelectEntity);
                }
            }
            catch (Exception)
            {
                doHighLight = false;
                return;
            }
        }

        /// <summary>
        /// When OnSelect event fired, STOP
        /// unless Control key is pressed for multi selection
        /// </summary>
        void _interactionEvents_OnSelect(ObjectsEnumerator justSelectedEntities,
                                         SelectionDeviceEnum selectionDevice,
                                         Point modelPosition,
                                         Point2d viewPosition,
                                         View graphicsView)
        {
            // In multi-select mode, holding Ctrl keeps the wait going so the user can keep
            // picking; a plain pick ends it.
            if (_resultEvaluation && IsControlPressed())
            {
                return;
            }

            _stopWaiting = true;
        }

        /// <summary>
        /// When selection is terminated, cancel selection
        /// </summary>
        private void _interactionEvents_OnTerminate()
        {
            // An interaction closed from outside ends the wait the same way as a cancel.
            CancelEvent();
        }

        /// <summary>
        /// On key down event, Escape key cancels selection.
        /// </summary>
        void _interactionEvents_OnKeyDown(int KeyCode, ShiftStateEnum shiftKeys)
        {
            if (KeyCode == (int)System.Windows.Forms.Keys.Escape)
            {
                // Escape calls CancelEvent only when the wait is already flagged as stopped.
                if (_stopWaiting)
                {
                    CancelEvent();
                    return;
                }
                

            }
            if (KeyCode == (int)System.Windows.Forms.Keys.Return)
            {
                // In multi-select mode, Return clears a set stop flag, which resumes the wait.
                if (_resultEvaluation && _stopWaiting)
                {
                    _stopWaiting = false;
                }
            }
           
        }
        #endregion Events

        #region Private Methods

        /// <summary>
        /// Initialize Interactionevents properties
        /// </summary>
        /// <param name="interactionEvents"></param>
        /// <param name="statusBarText"></param>
        private void Initialize(InteractionEvents interactionEvents, string statusBarText)
        {
            interactionEvents.StatusBarText = statusBarText;

            // Cleared before Start so that a stop left over from a previous run does not end this
            // wait at once.
            _stopWaiting = false;
            _keepSelecting = false;

            interactionEvents.Start();
        }

        /// <summary>
        /// Release Comobjects
        /// </summary>
        /// <param name="interactionEvents"></param>
        private void Release(InteractionEvents interactionEvents)
        {
            if (interactionEvents != null)
            {
                // Stops the interaction so its handlers no longer fire.
                interactionEvents.Stop();
            }

            interactionEvents = null;
            // Clears the mode and the callback so the next public call begins without them.
            _resultEvaluation = false;
            _validationCallback = null;
        }

        /// <summary>
        /// Cancel selection
        /// </summary>
        public void CancelEvent()
        {
            // Public so other code can abort a pending pick; Select then returns whatever was
            // selected by then.
            _stopWaiting = true;
            _keepSelecting = false;
            _resultEvaluation = false;
            _validationCallback = null;
        }

        /// <summary>
        /// Evaluate Control key pressed
        /// </summary>
        private static bool IsControlPressed()
        {
            // Shifting the short right by 15 keeps only the sign bit: a pressed key gives a
            // negative value such as -128, which shifts to -1 and returns true, while a released
            // key gives 0 or 1, which shifts to 0.
            if ((GetKeyState(VK_CONTROL) >> 15) != 0)
                return true;
            return false;
        }

        #endregion Private Methods
    }
}
