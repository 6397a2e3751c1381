/// <summary>
/// The Photon event codes of the networked fish, raised and read by MultiplayerFishSpawner. They
/// are the fish codes of UFS2PunEvent, so both name the same events.
/// </summary>
public enum NetworkEvent : byte
{
    FISH_UPDATE = UFS2PunEvent.FishUpdate,
    FISH_DELETE = UFS2PunEvent.FishDelete,
    FIISH_CONTOL_REQUEST = UFS2PunEvent.FishControlRequest,
    FIISH_CONTOL_REQUEST_CANCEL = UFS2PunEvent.FishControlRequestCancel,
    FIISH_DELETE_AFTER_INTERACTION = UFS2PunEvent.FishDeleteAfterInteraction
}
