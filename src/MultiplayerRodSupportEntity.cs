/*
 * Mirrors a placed rod support across Photon clients. The owning client moves this object onto its
 * local RodSupport each frame and packs each of the three signalizer slots' installed, rod-dropped
 * and alarm flags into stateBits. OnPhotonSerializeView sends those bits together with a
 * support-type byte. Every other client unpacks them after a start-up delay, shows the matching
 * visual stripped of its logic and physics, spawns signalizer models on the rod holders and
 * replays alarms. On the owner, Init has to run before Start, because CheckLocalSignalizers reads
 * rodSupport there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.Utilities;
using UnityEngine;


public class MultiplayerRodSupportEntity : Photon.Pun.MonoBehaviourPun, Photon.Pun.IPunObservable
{
    /// <summary>
    /// Remote clients skip their first 60 Update calls before they act on stateBits and
    /// supportType.
    /// </summary>
    private int enableTimer = 60;
    /// <summary>
    /// The three slots line up with the three bit groups of StateBits, so array index i maps to the
    /// flags ending in _i.
    /// </summary>
    private BiteSignalizer[] installedSignalizers_local = new BiteSignalizer[3];
    private BiteSignalizer[] installedSignalizers_remote = new BiteSignalizer[3];


    /// <summary>
    /// Indexed by supportType, so UpdateRemote reads entry 0 or 1.
    /// </summary>
    [SerializeField] private List<GameObject> supportVisuals;
    [SerializeField] private Collider collider;


    private RodSupport rodSupport; // Исходный объект подставки, синхронизируемый
    public RodSupport RodSupport => rodSupport;
    /// <summary>
    /// Filled by StripForMultiplayer from the visual's RodSupport. Until then it is null, and that
    /// keeps the remote signalizer loop from running.
    /// </summary>
    private GameObject[] handlerRod_remote; // На удаленном клиенте
    private GameObject[] handlerRodRenderer_remote;



    /// <summary>
    /// Three groups of three bits, one bit per slot in each group. The whole value goes over the
    /// network as an int.
    /// </summary>
    [Flags]
    public enum StateBits
    {
        signalizerInstalled_0 = 1 << 0, // Установлен ли сигнализатор на первый стержень
        signalizerInstalled_1 = 1 << 1, // Установлен ли сигнализатор на второй стержень
        signalizerInstalled_2 = 1 << 2, // Установлен ли сигнализатор на третий стержень

        signalizerRodDropped_0 = 1 << 3, // Сброшен ли стержень с первого сигнализатора
        signalizerRodDropped_1 = 1 << 4, // Сброшен ли стержень со второго сигнализатора
        signalizerRodDropped_2 = 1 << 5, // Сброшен ли стержень с третьего сигнализатора
        
        signalizerAlarm_0 = 1 << 6, // Сигнал с первого сигнализатора
        signalizerAlarm_1 = 1 << 7, // Сигнал со второго сигнализатора
        signalizerAlarm_2 = 1 << 8, // Сигнал с третьего сигнализатора
    }

    /// <summary>
    /// The owner writes this through PackStateBits, and on remote clients it is overwritten from
    /// the stream.
    /// </summary>
    private StateBits stateBits;

    /// <summary>
    /// Chooses which supportVisuals entry remote clients show.
    /// </summary>
    private byte supportType;


    /// <summary>
    /// Keeps the local support and sets supportType from its name: 0 for names containing
    /// RodSupportType1, 1 for RodSupportType3. Any other name leaves the current value, which
    /// starts at 0.
    /// </summary>
    public void Init(RodSupport rodSupport) 
    {
        this.rodSupport = rodSupport;
        
        if (rodSupport.name.Contains("RodSupportType1")) {
            supportType = 0;
        }
        else if (rodSupport.name.Contains("RodSupportType3")) {
            supportType = 1; 
        }
    }

    private void Start()
    {
        // Init statement
        {
            // Everything starts hidden. Only UpdateRemote turns a visual and the collider back on,
            // so the owner's copy stays invisible.
            supportVisuals.ForEach(element => element.SetActive(false));
            collider.gameObject.SetActive(false);
        }


        SetNameAndParent();
        CheckLocalSignalizers();
    }

    private void Update()
    {
        if (photonView.IsMine)
        {
            UpdateLocal();
        }
        else
        {
            UpdateRemote();
        }
    }


    



    private void SetNameAndParent()
    {
        // Actor number of the controlling player, so each copy can be told apart in the hierarchy.
        name = $"MultiplayerEquipment_Actor_{photonView.ControllerActorNr}";
    }

    /// <summary>
    /// Owner side: it does nothing until Init has supplied a support. An empty slot reports false
    /// for both rod-dropped and alarm.
    /// </summary>
    private void UpdateLocal()
    {
        if (rodSupport == null) {
            return;
        }

        transform.SetPositionAndRotation(rodSupport.transform.position, rodSupport.transform.rotation);

        bool rodDropped_0 = false;
        bool rodDropped_1 = false;
        bool rodDropped_2 = false;

        bool alarm_0 = false;
        bool alarm_1 = false;
        bool alarm_2 = false;
        
        if (installedSignalizers_local[0] != null)
        {
            rodDropped_0 = installedSignalizers_local[0].isRodDroped;
            alarm_0 = installedSignalizers_local[0].isSignalEmitted;
        }
        if (installedSignalizers_local[1] != null)
        {
            rodDropped_1 = installedSignalizers_local[1].isRodDroped;
            alarm_1 = installedSignalizers_local[1].isSignalEmitted;
        }
        if (installedSignalizers_local[2] != null)
        {
            rodDropped_2 = installedSignalizers_local[2].isRodDroped;
            alarm_2 = installedSignalizers_local[2].isSignalEmitted;
        }

        
        // The installed flags are passed as null, which leaves those bits as CheckLocalSignalizers
        // set them. Only the dropped and alarm bits are rewritten every frame.
        PackStateBits(default, default, default, 
                      rodDropped_0, rodDropped_1, rodDropped_2,
                      alarm_0, alarm_1, alarm_2);
    }
    /// <summary>
    /// Remote side: it shows the right visual once, then keeps the signalizer copies in step with
    /// the received bits.
    /// </summary>
    private void UpdateRemote()
    {
        if (enableTimer > 0) {
            enableTimer--;
            return;
        }


        UnpackStateBits(out bool signalizerInstalled_0, out bool signalizerInstalled_1, out bool signalizerInstalled_2,
                        out bool signalizerRodDropped_0, out bool signalizerRodDropped_1, out bool signalizerRodDropped_2,
                        out bool signalizerAlarm_0, out bool signalizerAlarm_1, out bool signalizerAlarm_2);


        // Runs when the chosen visual is inactive. It hides all visuals, strips the chosen one and
        // shows it together with this entity's own collider.
        if (supportVisuals[supportType].activeSelf == false) {
            supportVisuals.ForEach(element => element.SetActive(false));


            var currentSupportObject = supportVisuals[supportType];

            // Stripping before activation lets the holder arrays be read from the visual's
            // RodSupport before that component is destroyed.
            StripForMultiplayer(currentSupportObject);
            currentSupportObject.SetActive(true);
            collider.gameObject.SetActive(true);
        }


        // If the visual had no RodSupport, handlerRod_remote stays null and no signalizers are
        // spawned.
        if (supportVisuals[supportType].activeSelf && handlerRod_remote != null)
        {
            for (int i = 0; i < 3; i++) 
            {
                // Инициализация сигнализаторов на удаленном клиенте
                {
                    // Picks the flags that belong to slot i out of the nine unpacked values.
                    bool _rodDropped = i switch { 0 => signalizerRodDropped_0, 1 => signalizerRodDropped_1, _ => signalizerRodDropped_2 };
                    bool _alarm = i switch { 0 => signalizerAlarm_0, 1 => signalizerAlarm_1, _ => signalizerAlarm_2 };
                    bool _instalated = i switch { 0 => signalizerInstalled_0, 1 => signalizerInstalled_1, _ => signalizerInstalled_2 };



                    // Spawns at most one model per slot. The Length check skips slots beyond the
                    // number of holders the visual has.
                    if (_instalated && installedSignalizers_remote[i] == null && handlerRod_remote.Length > i)
                    {
                        // Takes the first accessory entry of type Signalizers. If there is none,
                        // the slot stays empty and is tried again the next frame.
                        var signalizerType = GameManager.Instance.gameAccesories.FirstOrDefault(element => element.type == GameManager.GameAccesories.Type.Signalizers);
                        if (signalizerType != null)
                        {
                            // The model is parented to the holder, then its local position and
                            // rotation are zeroed so it sits exactly on the holder. The holder's
                            // own rod renderer is then hidden.
                            installedSignalizers_remote[i] = Instantiate(signalizerType.GetModelPrefab(), handlerRod_remote[i].transform, true).GetComponent<BiteSignalizer>();
                            installedSignalizers_remote[i].transform.localPosition = Vector3.zero;
                            installedSignalizers_remote[i].transform.localEulerAngles = Vector3.zero;
                            handlerRodRenderer_remote[i].SetActive(false);
                        }
                    }

                    if (installedSignalizers_remote[i] != null)
                    {
                        installedSignalizers_remote[i].isRodDroped = _rodDropped;
                        
                        // PlaySignal is called on every frame in which the received alarm bit is
                        // set.
                        if (_alarm) {
                            installedSignalizers_remote[i].PlaySignal();
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// Turns a visual into a passive copy. It destroys the RodSupport, ground check, Obi rigidbody,
    /// Rigidbody, Collider and Outline components inside it. The entity's own collider is separate
    /// and is not touched.
    /// </summary>
    private void StripForMultiplayer(GameObject gameObject)
    {
        if (gameObject == null) {
            return;
        }

        {
            // The holder arrays are copied first, because the loops below destroy the RodSupport
            // that owns them.
            var component = gameObject.GetComponentInChildren<RodSupport>();
            if (component) {
                handlerRod_remote = component.handlerRod;
                handlerRodRenderer_remote = component.handlerRodRenderer;
            }
        }

        // Удаление стержней (должны заспавниться отдельными объектами)
        foreach (var element in gameObject.GetComponentsInChildren<RodSupport>(true))
        {
            // Uses each RodSupport's getRodPointer list while that component still exists; the
            // component itself is destroyed in the next loop.
            element.getRodPointer.ForEach(element_0 => Destroy(element_0));
        }

        // Что-то связанное с физикой 
        foreach (var element in gameObject.GetComponentsInChildren<RodSupport>(true)) {
            Destroy(element);
        }
        foreach (var element in gameObject.GetComponentsInChildren<RodSupportCheckGround>(true)) {
            Destroy(element);
        }
        foreach (var element in gameObject.GetComponentsInChildren<Obi.ObiRigidbody>(true)) {
            Destroy(element);
        }
        foreach (var element in gameObject.GetComponentsInChildren<Rigidbody>(true)) { 
            Destroy(element);
        }
        foreach (var element in gameObject.GetComponentsInChildren<Collider>(true)) {
            Destroy(element);
        }
        foreach (var element in gameObject.GetComponentsInChildren<Outline>(true)) {
            Destroy(element);
        }
    }

    /// <summary>
    /// Each argument is a nullable bool. True sets its bit, false clears it, and null leaves it
    /// unchanged. For example, with stateBits 0b001, the call PackStateBits(null, true) gives
    /// 0b011.
    /// </summary>
    private void PackStateBits(
        bool? signalizerInstalled_0 = default, bool? signalizerInstalled_1 = default, bool? signalizerInstalled_2 = default,
        bool? signalizerRodDropped_0 = default, bool? signalizerRodDropped_1 = default, bool? signalizerRodDropped_2 = default,
        bool? signalizerAlarm_0 = default, bool? signalizerAlarm_1 = default, bool? signalizerAlarm_2 = default)
    {
        void UpdateBit(bool? value, StateBits bit) {
            if (value.HasValue) {
                if (value.Value) {
                    stateBits |= bit;
                }
                else {
                    stateBits &= ~bit;
                }
            }
        }



        UpdateBit(signalizerInstalled_0, StateBits.signalizerInstalled_0);
        UpdateBit(signalizerInstalled_1, StateBits.signalizerInstalled_1);
        UpdateBit(signalizerInstalled_2, StateBits.signalizerInstalled_2);

        UpdateBit(signalizerRodDropped_0, StateBits.signalizerRodDropped_0);
        UpdateBit(signalizerRodDropped_1, StateBits.signalizerRodDropped_1);
        UpdateBit(signalizerRodDropped_2, StateBits.signalizerRodDropped_2);

        UpdateBit(signalizerAlarm_0, StateBits.signalizerAlarm_0);
        UpdateBit(signalizerAlarm_1, StateBits.signalizerAlarm_1);
        UpdateBit(signalizerAlarm_2, StateBits.signalizerAlarm_2);
    }
    /// <summary>
    /// Turns each bit into a bool: true when the bit is set in stateBits.
    /// </summary>
    private void UnpackStateBits(
        out bool signalizerInstalled_0, out bool signalizerInstalled_1, out bool signalizerInstalled_2,
        out bool signalizerRodDropped_0, out bool signalizerRodDropped_1, out bool signalizerRodDropped_2,
        out bool signalizerAlarm_0, out bool signalizerAlarm_1, out bool signalizerAlarm_2)
    {
        signalizerInstalled_0 = (stateBits & StateBits.signalizerInstalled_0) != 0;
        signalizerInstalled_1 = (stateBits & StateBits.signalizerInstalled_1) != 0;
        signalizerInstalled_2 = (stateBits & StateBits.signalizerInstalled_2) != 0;
        
        
        signalizerRodDropped_0 = (stateBits & StateBits.signalizerRodDropped_0) != 0;
        signalizerRodDropped_1 = (stateBits & StateBits.signalizerRodDropped_1) != 0;
        signalizerRodDropped_2 = (stateBits & StateBits.signalizerRodDropped_2) != 0;
        
        signalizerAlarm_0 = (stateBits & StateBits.signalizerAlarm_0) != 0;
        signalizerAlarm_1 = (stateBits & StateBits.signalizerAlarm_1) != 0;
        signalizerAlarm_2 = (stateBits & StateBits.signalizerAlarm_2) != 0;
    }

    /// <summary>
    /// Private and called only from Start, so the installed bits show which holders had a
    /// signalizer at spawn time. At most three holders are checked, limited by the slot array.
    /// </summary>
    private void CheckLocalSignalizers()
    {
        if (photonView.IsMine == false) {
            return;
        }


        // Проверка наличия сигнализаторов на стержне
        for (int i = 0; i < rodSupport.handlerRod.Length && i < installedSignalizers_local.Length; i++)
        {
            if (rodSupport.handlerRod[i].GetComponentInChildren<BiteSignalizer>() is BiteSignalizer signalizer)
            {
                installedSignalizers_local[i] = signalizer;

                // Changes only slot i's installed bit. For i = 1 the call is (null, true, null),
                // which sets signalizerInstalled_1 and nothing else.
                PackStateBits(i == 0 ? true : null, i == 1 ? true : null, i == 2 ? true : null);
            }
            else
            {
                installedSignalizers_local[i] = null;
                
                PackStateBits(i == 0 ? false : null, i == 1 ? false : null, i == 2 ? false : null);
            }
        }
    }






    /// <summary>
    /// Sends and receives the same fields in the same order: stateBits as an int, then supportType
    /// as a byte.
    /// </summary>
    public void OnPhotonSerializeView(Photon.Pun.PhotonStream stream, Photon.Pun.PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            stream.SendNext((int)stateBits);
            stream.SendNext(supportType);
        }
        else {
            // The value is unboxed as the int it was sent as, then cast back to the flags enum.
            stateBits = (StateBits)(int)stream.ReceiveNext();
            supportType = (byte)stream.ReceiveNext();
        }
    }
}
