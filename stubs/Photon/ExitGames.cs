// Stand-in for ExitGames.Client.Photon (Photon's transport library): the property Hashtable, send options and
// received events.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>The Photon property table (room custom properties).</summary>
    public class Hashtable : Dictionary<object, object> { }

    public struct SendOptions
    {
        public static readonly SendOptions SendReliable = new SendOptions();
    }

    /// <summary>An event as handed to IOnEventCallback.OnEvent.</summary>
    public class EventData
    {
        public byte Code;
        public object CustomData { get; internal set; }
        public int Sender { get; internal set; }
    }
}
