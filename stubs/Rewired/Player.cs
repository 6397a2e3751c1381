// Stand-in for Rewired (input library): a player's actions, read by name from states that the caller sets.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// No device is read: a test or the start presses actions by name (PressButton, SetButton, SetAxis). The frame
    /// loop turns a press into GetButtonDown for the frame it starts, GetButtonUp for the frame it ends, and counts
    /// how long a button is held.
    /// </summary>
    public class Player
    {
        class Button { public bool raw, held, wasHeld, oneFrame; public float timeHeld; }

        public ControllerHelper controllers { get; } = new ControllerHelper();
        readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal Player() { }

        /// <summary>For tests (not in Rewired): presses the action for the next frame only.</summary>
        public void PressButton(string actionName) { var b = Get(actionName); b.raw = true; b.oneFrame = true; }
        /// <summary>For tests (not in Rewired): holds or releases the action from the next frame on.</summary>
        public void SetButton(string actionName, bool pressed) { var b = Get(actionName); b.raw = pressed; b.oneFrame = false; }
        /// <summary>For tests (not in Rewired): sets the action's axis value until changed.</summary>
        public void SetAxis(string actionName, float value) => axes[actionName] = value;

        public bool GetButton(string actionName) => buttons.TryGetValue(actionName, out var b) && b.held;
        public bool GetButtonDown(string actionName) => buttons.TryGetValue(actionName, out var b) && b.held && !b.wasHeld;
        public bool GetButtonUp(string actionName) => buttons.TryGetValue(actionName, out var b) && !b.held && b.wasHeld;
        public float GetButtonTimePressed(string actionName) => buttons.TryGetValue(actionName, out var b) && b.held ? b.timeHeld : 0f;
        public float GetAxis(string actionName) => axes.TryGetValue(actionName, out var v) ? v : 0f;

        public bool GetAnyButtonDown()
        {
            foreach (var b in buttons.Values) if (b.held && !b.wasHeld) return true;
            return false;
        }

        public void SetVibration(int motorIndex, float motorLevel, float duration)
        {
            foreach (var j in controllers.joysticks) j.SetVibration(motorIndex, motorLevel, duration);
        }

        public void StopVibration()
        {
            foreach (var j in controllers.joysticks) j.StopVibration();
        }

        Button Get(string actionName)
        {
            if (!buttons.TryGetValue(actionName, out var b)) buttons[actionName] = b = new Button();
            return b;
        }

        internal void BeginFrame()
        {
            foreach (var b in buttons.Values)
            {
                b.wasHeld = b.held;
                b.held = b.raw;
                if (b.held && !b.wasHeld) b.timeHeld = 0f;
            }
        }

        internal void EndFrame()
        {
            foreach (var b in buttons.Values)
            {
                if (b.held) b.timeHeld += Time.unscaledDeltaTime;
                if (b.oneFrame) { b.raw = false; b.oneFrame = false; }
            }
            foreach (var j in controllers.joysticks) j.EndFrame();
        }

        public sealed class ControllerHelper
        {
            internal readonly List<Joystick> joysticks = new List<Joystick>();
            public IList<Joystick> Joysticks => joysticks.AsReadOnly();
            public MapHelper maps { get; } = new MapHelper();
        }

        /// <summary>The player's maps are player 0's maps kept by ReInput.mapping, as the stand-in has one player.</summary>
        public sealed class MapHelper
        {
            /// <summary>Puts the map in place of the player's map of that controller, category and layout.</summary>
            public void AddMap(ControllerType controllerType, int controllerId, ControllerMap map) =>
                ReInput.mapping.saved[MappingHelper.Key(map.GetType(), controllerId, map.categoryId, map.layoutId)] = map;
        }
    }
}
