/*
 * Byte codes that identify custom Photon events: 0–4 for fish synchronization and 10–15 for chat.
 * Every client has to use the same values for senders and receivers to match up.
 */
using Newtonsoft.Json;
using UnityEngine;

public class UFS2PunEvent
{
    public const byte FishUpdate = 0;
    public const byte FishDelete = 1;
    public const byte FishControlRequest = 2;
    public const byte FishControlRequestCancel = 3;
    public const byte FishDeleteAfterInteraction = 4;
    public const byte ChatMessage = 10;
    public const byte ChatMessageJoin = 11;
    public const byte ChatMessageLeave = 12;
    public const byte ChatMessageFishCatch = 13;
    public const byte ChatRequestPreviousMessages = 14;
    public const byte ChatReceivePreviousMessages = 15;
}
