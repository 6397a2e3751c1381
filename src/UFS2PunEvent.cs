using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Photon event codes used with RaiseEvent. Each must be unique, identical on all clients, and
/// below 200, since Photon reserves higher codes.
/// </summary>
public class UFS2PunEvent
{
    public const byte FishUpdate = (byte)0;
    public const byte FishDelete = (byte)1;
    public const byte FishControlRequest = (byte)2;
    public const byte FishControlRequestCancel = (byte)3;
    public const byte FishDeleteAfterInteraction = (byte)4;
    public const byte ChatMessage = (byte)10;
    public const byte ChatMessageJoin = (byte)11;
    public const byte ChatMessageLeave = (byte)12;
    public const byte ChatMessageFishCatch = (byte)13;
    public const byte ChatRequestPreviousMessages = (byte)14;
    public const byte ChatReceivePreviousMessages = (byte)15;
}
