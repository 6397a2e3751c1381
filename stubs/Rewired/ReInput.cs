// Stand-in for Rewired (input library): ReInput, its players, controller list and connect/disconnect events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();
        public static UserDataStore userDataStore { get; } = new UserDataStore();

        static ReInput()
        {
            FrameLoop.FrameStarted += () => { foreach (var p in players.all.Values) p.BeginFrame(); };
            FrameLoop.FrameEnded += () => { foreach (var p in players.all.Values) p.EndFrame(); };
            // A fresh start of the player: no buttons held, no pads, no handlers, the player's maps not yet loaded
            // (the default maps are the game's editor data and stay).
            FrameLoop.Resetting += () =>
            {
                players.all.Clear(); mapping.saved.Clear(); mapping.loaded = false;
                ControllerConnectedEvent = null; ControllerDisconnectedEvent = null;
            };
        }

        /// <summary>For tests (not in Rewired): plugs in a joystick; it is given to player 0 and the connected event is raised.</summary>
        public static Joystick ConnectJoystick()
        {
            var joystick = new Joystick();
            players.GetPlayer(0).controllers.joysticks.Add(joystick);
            ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(ControllerType.Joystick));
            return joystick;
        }

        /// <summary>For tests (not in Rewired): unplugs a joystick and raises the disconnected event.</summary>
        public static void DisconnectJoystick(Joystick joystick)
        {
            foreach (var p in players.all.Values) p.controllers.joysticks.Remove(joystick);
            ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(ControllerType.Joystick));
        }

        public sealed class PlayerHelper
        {
            internal readonly Dictionary<int, Player> all = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!all.TryGetValue(playerId, out var player)) all[playerId] = player = new Player();
                return player;
            }
        }
    }

    /// <summary>Only joysticks are ever connected or disconnected here; keyboard and mouse maps are added to a player.</summary>
    public enum ControllerType { Keyboard, Mouse, Joystick }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
        public ControllerType controllerType { get; }
        public ControllerStatusChangedEventArgs(ControllerType controllerType) { this.controllerType = controllerType; }
    }

    /// <summary>A gamepad or joystick; keeps the vibration level of each motor for its duration.</summary>
    public class Joystick
    {
        readonly Dictionary<int, (float level, float timeLeft)> motors = new Dictionary<int, (float, float)>();

        internal Joystick() { }

        /// <summary>A duration of 0 or less vibrates until changed.</summary>
        public void SetVibration(int motorIndex, float motorLevel, float duration) => motors[motorIndex] = (Mathf.Clamp01(motorLevel), duration);
        public float GetVibration(int motorIndex) => motors.TryGetValue(motorIndex, out var m) ? m.level : 0f;
        public void StopVibration() => motors.Clear();

        internal void EndFrame()
        {
            foreach (var pair in new List<KeyValuePair<int, (float level, float timeLeft)>>(motors))
            {
                if (pair.Value.timeLeft <= 0) continue;
                float left = pair.Value.timeLeft - Time.unscaledDeltaTime;
                if (left <= 0) motors.Remove(pair.Key); else motors[pair.Key] = (pair.Value.level, left);
            }
        }
    }
}
