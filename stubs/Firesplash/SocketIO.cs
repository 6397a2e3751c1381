// Stand-in for Firesplash's socket.io client (the game server connection): no network; Connect only marks it
// connected, emits are recorded, and server events are raised by the caller and handed to On's handlers on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firesplash.UnityAssets.SocketIO
{
    public enum SIOStatus { DISCONNECTED, CONNECTED }

    /// <summary>The component the scene holds; its socketIOAddress stays as set and is never reached.</summary>
    public class SocketIOCommunicator : MonoBehaviour
    {
        public string socketIOAddress;
        SocketIOInstance instance;
        public SocketIOInstance Instance => instance ??= new SocketIOInstance(this);
    }

    public class SocketIOInstance
    {
        /// <summary>One emit sent to the (absent) server.</summary>
        public class EmittedEvent
        {
            public string EventName;
            public string Data;
            public bool DataIsPlainText;
        }

        // The event raised on Connect, the one ServerManager listens for.
        const string ConnectEvent = "CONNECT";

        static readonly List<(SocketIOInstance socket, string eventName, string data)> pending = new List<(SocketIOInstance, string, string)>();
        static SocketIOInstance() => FrameLoop.FrameStarted += DispatchPending;

        readonly SocketIOCommunicator owner;
        readonly Dictionary<string, List<Action<string>>> handlers = new Dictionary<string, List<Action<string>>>();

        internal SocketIOInstance(SocketIOCommunicator owner) { this.owner = owner; }

        public SIOStatus Status { get; private set; } = SIOStatus.DISCONNECTED;
        /// <summary>Given by a server on connect; there is none, so it stays null.</summary>
        public string SocketID { get; }
        /// <summary>Every Emit, in order.</summary>
        public List<EmittedEvent> Emitted { get; } = new List<EmittedEvent>();

        public bool IsConnected() => Status == SIOStatus.CONNECTED;

        public void Connect()
        {
            Status = SIOStatus.CONNECTED;
            RaiseEvent(ConnectEvent, null);
        }

        public void Close() => Status = SIOStatus.DISCONNECTED;

        public void On(string EventName, Action<string> Callback)
        {
            if (!handlers.TryGetValue(EventName, out var list)) handlers[EventName] = list = new List<Action<string>>();
            list.Add(Callback);
        }

        public void Emit(string EventName, string Data = null, bool DataIsPlainText = false) =>
            Emitted.Add(new EmittedEvent { EventName = EventName, Data = Data, DataIsPlainText = DataIsPlainText });

        /// <summary>Raises a server event with its payload; On's handlers run at the start of the next frame, on the frame loop.</summary>
        public void RaiseEvent(string eventName, string payload)
        {
            lock (pending) pending.Add((this, eventName, payload));
        }

        static void DispatchPending()
        {
            (SocketIOInstance socket, string eventName, string data)[] batch;
            lock (pending) { batch = pending.ToArray(); pending.Clear(); }
            foreach (var (socket, eventName, data) in batch)
            {
                if (socket.owner.isDestroyed || !socket.handlers.TryGetValue(eventName, out var list)) continue;
                foreach (var handler in list.ToArray())
                {
                    try { handler(data); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
