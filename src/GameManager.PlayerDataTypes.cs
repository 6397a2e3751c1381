/*
 * Holds the data records that make up a player's saved state: settings in CPlayer, one inventory
 * record per tackle type, the shop basket, aquarium and fish-net contents, trophies, quests,
 * skills, records and assembled tackle setups in CSlots. Most tackle records share one pattern:
 * SetToNull sets the numeric fields to -1 and raises isNull, and CopyValues copies field values
 * from another record of the same type. CSlots joins one record of each kind into a setup. It
 * checks whether the setup can be used, uses up bait and line during play, and looks up prefabs
 * and levels in the item catalogs on the GameManager singleton. The basket merges repeated
 * purchases into one entry by category and itemID. Two coroutines cover timed vibration stop and
 * additive scene swapping.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Item kinds used as switch keys by CSlots.GetPrefabModel and CSlots.GetEquipmentLevel;
    /// Accesories and Groundbaits have no case in either, so they yield a null prefab and level -1.
    /// </summary>
    [HideInInspector]
    public enum ItemType
    {
        Rod,
        Reel,
        Line,
        Float,
        Leader,
        Feeder,
        Hook,
        Bait,
        Weight,
        Accesories,
        Groundbaits
    };

    public partial class PlayerData
    {
        public partial class CPlayer
        {
            //--- Player ---//
            public string playerName = "";
            /// <summary>
            /// A new profile starts at level 1 with an experience ceiling of 100.
            /// </summary>
            public int playerLevel = 1;
            public float playerMaxExp = 100;
            public int playerSelectedTree = -1; //-1 is no selected
            /// <summary>
            /// Starting money for a fresh profile; ResetToDefault does not touch it.
            /// </summary>
            public float playerCash = 200; //Player cash
            public int playerFishNetLevel = 1;

            //--- Changeable settings ---//
            public int antiAliasing = 3;
            public bool ambientOccultion = true;
            public float mouseSensitivity = 2.0f;
            public float cursorSensitivity = 2.0f;
            public float fov = 50;
            /// <summary>
            /// New profiles default to gamepad input, not keyboard and mouse.
            /// </summary>
            public ControllerType currentController = ControllerType.GamePad;
            public bool fishCursor = true;

            public int vSync = 1;
            /// <summary>
            /// Frame-rate choices in ascending order, starting with 0.
            /// </summary>
            public int[] MaxFps = new int[]
            {
                0,
                30,
                60,
                75,
                100,
                120,
                144,
                240,
                360
            };

            public int controllerSetup = 1;
            public bool controllerVibration = true;

            //--- Water details ---//
            public int waterCaustic = 2;

            //--- Save orders ---//
            public int changeQuestCount = 1;
            public int pointsCap = 200;

            //--- Game settings ---//
            public float mainSoundVolume = 1f;
            public float ambienVolume = 0.5f;
            public float fxVolume = 0.2f;
            public bool lightshaft = true;
            public float fogIntesity = 1;
            public float shadowDistance = 500;
            public float floatSize = 1;
            public bool depthOfField = true;
            public bool waterReflection = true;

            public bool SkillPointAnim = true;

            public bool showChat = true;

            /// <summary>
            /// Default display names for the five custom setups; ResetToDefault leaves them
            /// unchanged.
            /// </summary>
            public string Set1Name = "Custom 1";
            public string Set2Name = "Custom 2";
            public string Set3Name = "Custom 3";
            public string Set4Name = "Custom 4";
            public string Set5Name = "Custom 5";

            public bool backgroundMusic = true;

            /// <summary>
            /// Members take implicit values 0 to 4 in declaration order, with None as 0 and
            /// therefore as the default of any unset field of this type.
            /// </summary>
            public enum GameMode
            {
                None,
                Demo,
                Normal,
                Realistic,
                Sandbox
            };

            /// <summary>
            /// Restores the audio, graphics, input, unit and water settings to fixed values, then
            /// applies frame-rate and quality changes to the engine at once. Player progress, cash,
            /// cursorSensitivity, fishCursor and the set names are not assigned here and keep their
            /// current values.
            /// </summary>
            public void ResetToDefault()
            {
                this.mainSoundVolume = 1f;
                this.ambienVolume = 0.5f;
                this.fxVolume = 0.2f;
                this.blurSetting = false;
                this.bloomSetting = false;
                this.chromaticAbberation = false;
                this.antiAliasing = 3;
                this.ambientOccultion = true;
                this.mouseSensitivity = 2;
                this.invertMouse = false;
                this.invertMouseX = false;
                this.fov = 50;
                this.smoothCamera = false;
                this.lightshaft = true;
                this.controllerSetup = 1;
                this.controllerVibration = true;
                this.fogIntesity = 1;
                this.unitWeight = 0;
                this.unitLenght = 0;
                this.timeZone = 0;
                this.temperature = 0;
                this.shadowDistance = 500;
                this.depthOfField = true;
                this.shadowOnWater = false;
                this.waterReflection = true;
                // Chained assignment runs right to left, so waterCaustic is set to 2 first and
                // every other water detail field then receives the same 2.
                this.waterMeshDetail = this.waterWavesDetail = this.waterReflectionsDetail = this.waterDynamicWavesDetail = this.waterVolumetric = this.waterCaustic = 2;
                this.showChat = true;
                this.vSync = 1;
                this.textureQualityMode = 0;
                this.LastChoosenRefreshRate = 0;
                this.MaxFpsIndex = 0;
                // In Unity, -1 tells the engine to use the platform's default frame rate rather
                // than a fixed cap.
                Application.targetFrameRate = -1;
                this.floatSize = 1;
                // Picks entry 3 of the project's quality level list; the effect depends on how
                // that list is set up in the project.
                QualitySettings.SetQualityLevel(3);
                // Runs after every assignment above, so the save manager sees only fully reset
                // values.
                Singleton<SaveDataManager>.Instance.LoadSettingsDataFromGameManager();
            }

        }
        /// <summary>
        /// One licence record per map, identified only by mapId.
        /// </summary>
        [Serializable]
        public class CLicences
        {
            public int mapId;
        }

        /// <summary>
        /// Shopping basket that is serialized with the profile; entries are merged by category and
        /// itemID instead of being duplicated.
        /// </summary>
        [Serializable]
        public class CBasket
        {
            public List<CBasketItem> basketItems;

            /// <summary>
            /// Deep copy: each entry becomes a new CBasketItem, so changing amounts in the copy
            /// leaves the source basket untouched. The entry id is copied as well, so both baskets
            /// hold the same ids. otherBasket and its list must not be null.
            /// </summary>
            public CBasket(CBasket otherBasket)
            {
                basketItems = new List<CBasketItem>();

                for (int i = 0; i < otherBasket.basketItems.Count; i++)
                {
                    CBasketItem other = otherBasket.basketItems[i];
                    CBasketItem adder = new CBasketItem { id = other.id, itemID = other.itemID, category = other.category, sortname = other.sortname, amount = other.amount, priceItem = other.priceItem };
                    basketItems.Add(adder);

                }
            }

            /// <summary>
            /// Parameterless constructor, which serializers need; it starts with an empty list so
            /// Add and Count work at once.
            /// </summary>
            public CBasket()
            {
                basketItems = new List<CBasketItem>();
            }

            /// <summary>
            /// One basket line. id identifies the line within the basket, while itemID identifies
            /// the catalog item.
            /// </summary>
            [Serializable]
            public class CBasketItem
            {
                public int id;
                public ShopManager.Categories category;
                /// <summary>
                /// itemID starts at -1 until AddToBasket sets it.
                /// </summary>
                public int itemID = -1;
                public string sortname = "All";
                public int amount = 1;
                public float priceItem;

                /// <summary>
                /// Line total, such as priceItem 2.5 times amount 3 giving 7.5.
                /// </summary>
                public float GetPrize()
                {
                    return priceItem * amount;
                }
            }

            /// <summary>
            /// Adds up priceItem times amount for each line, the same sum GetPrize gives per line;
            /// an empty basket returns 0.
            /// </summary>
            public float GetTotalPrice()
            {
                float value = 0;

                for (int i = 0; i < basketItems.Count; i++)
                {
                    value += basketItems[i].priceItem * basketItems[i].amount;
                }

                return value;
            }

            /// <summary>
            /// An item already in the basket, matched by category and itemID (and sortname on the
            /// Homepage, where packages and sets share the category), only has its amount raised by
            /// one; the price and sortname passed now are ignored for it. A new item starts at
            /// amount 1.
            /// </summary>
            public void AddToBasket(ShopManager.Categories itemCategory, int itemID, float itemPrice, string sortname = "ALL")
            {
                // n is the index of a matching line, or -1 when there is none.
                int n = CheckIsInBasket(itemCategory, itemID, sortname);

                if (n > -1)
                {
                    basketItems[n].amount++;
                }
                else
                {
                    // The new line gets its own id from GetUniqueNumber, separate from itemID, and
                    // stores the price given now, which later merges do not change.
                    CBasketItem temp = new CBasketItem
                    {
                        id = GetUniqueNumber(),
                        amount = 1,
                        category = itemCategory,
                        itemID = itemID,
                        priceItem = itemPrice,
                        sortname = sortname
                    };
                    basketItems.Add(temp);
                }
            }

            /// <summary>
            /// Returns the index of the first entry matching both category and itemID (and sortname
            /// on the Homepage), or -1 when none does.
            /// </summary>
            private int CheckIsInBasket(ShopManager.Categories itemCategory, int itemID, string sortname)
            {
                for (int i = 0; i < basketItems.Count; i++)
                {
                    // Thanks to short-circuit evaluation, sortname is compared only for Homepage.
                    // For example, two Rod entries with itemID 5 and sortnames "A" and "B" still
                    // count as the same line.
                    if (basketItems[i].category == itemCategory && basketItems[i].itemID == itemID && (itemCategory != ShopManager.Categories.Homepage || basketItems[i].sortname == sortname))
                    {
                        return i;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Owned rod as stored in the profile. isNull marks an empty record instead of a null
        /// reference, so slots can keep an object in place.
        /// </summary>
        [Serializable]
        public class CRods
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public float buyPrice;
            public Status status;
            public bool isNull;

            /// <summary>
            /// Where the rod is currently placed; CSlots.CheckSlotAndRod treats InOut and InUse as
            /// unavailable.
            /// </summary>
            public enum Status
            {
                InEquip,
                InHand,
                InUse,
                InOut
            }

            /// <summary>
            /// Marks the record empty: numeric fields become -1 and isNull is set. status is left
            /// unchanged.
            /// </summary>
            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                uniqueId = -1;
                wear = -1;
                buyPrice = -1;
                isNull = true;
            }

            /// <summary>
            /// Copies values field by field so this instance stays the one the slot refers to;
            /// status is not copied and keeps its current value.
            /// </summary>
            public void CopyValues(CRods newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
            }
        }

        /// <summary>
        /// Owned reel, which adds the speed and drag settings that CSlots.SetReelSettings adjusts.
        /// </summary>
        [Serializable]
        public class CReels
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            /// <summary>
            /// A new reel starts at speed 0.5 and drag 0.7; SetToNull changes both to -1.
            /// </summary>
            public float currentSpeed = .5f;
            public float currentDrag = .7f;
            public float buyPrice;
            public bool isNull;

            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                uniqueId = -1;
                wear = -1;
                currentSpeed = -1;
                currentDrag = -1;
                buyPrice = -1;
                isNull = true;
            }

            public void CopyValues(CReels newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.currentSpeed = newValue.currentSpeed;
                this.currentDrag = newValue.currentDrag;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
            }
        }

        /// <summary>
        /// Owned line; lenght is the remaining amount that CSlots.SubLine subtracts from.
        /// </summary>
        [Serializable]
        public class CLines
        {
            public int ID;
            public int amount;
            public float lenght;
            public int uniqueId;
            public int wear;
            public float buyPrice;
            public bool isNull;

            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                lenght = -1;
                uniqueId = -1;
                wear = -1;
                buyPrice = -1;
                isNull = true;
            }

            public void CopyValues(CLines newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.lenght = newValue.lenght;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
            }
        }

        [Serializable]
        public class CLeaders
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public float buyPrice;
            public bool isNull;

            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                uniqueId = -1;
                wear = -1;
                buyPrice = -1;
                isNull = true;
            }

            public void CopyValues(CLeaders newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
            }
        }

        [Serializable]
        public class CBaits
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public float buyPrice;
            public bool isNull;

            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                uniqueId = -1;
                wear = -1;
                buyPrice = -1;
                isNull = true;
            }

            public void CopyValues(CBaits newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
            }
        }

        [Serializable]
        public class CHooks
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public float buyPrice;
            public bool isNull;

            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                uniqueId = -1;
                wear = -1;
                buyPrice = -1;
                isNull = true;
            }

            public void CopyValues(CHooks newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
            }
        }

        /// <summary>
        /// Owned float; lastSetGroundValue is kept alongside the usual fields and copied by
        /// CopyValues.
        /// </summary>
        [Serializable]
        public class CFloats
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public float buyPrice;
            public float lastSetGroundValue;
            public bool isNull;

            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                uniqueId = -1;
                wear = -1;
                buyPrice = -1;
                lastSetGroundValue = -1;
                isNull = true;
            }

            /// <summary>
            /// Same copy as the other tackle records, plus lastSetGroundValue.
            /// </summary>
            public void CopyValues(CFloats newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
                this.lastSetGroundValue = newValue.lastSetGroundValue;
            }
        }

        [Serializable]
        public class CFeeders
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public float buyPrice;
            public bool isNull;

            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                uniqueId = -1;
                wear = -1;
                buyPrice = -1;
                isNull = true;
            }

            public void CopyValues(CFeeders newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
            }
        }

        [Serializable]
        public class CWeights
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public float buyPrice;
            public bool isNull;

            public void SetToNull()
            {
                ID = -1;
                amount = -1;
                uniqueId = -1;
                wear = -1;
                buyPrice = -1;
                isNull = true;
            }

            public void CopyValues(CWeights newValue)
            {
                this.ID = newValue.ID;
                this.amount = newValue.amount;
                this.uniqueId = newValue.uniqueId;
                this.wear = newValue.wear;
                this.buyPrice = newValue.buyPrice;
                this.isNull = newValue.isNull;
            }
        }

        /// <summary>
        /// Accessory record; unlike the tackle records it has no isNull flag and no SetToNull or
        /// CopyValues, and isUse records whether it is in use.
        /// </summary>
        [Serializable]
        public class CAccesories
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public bool isUse;
            public float buyPrice;
            /// <summary>
            /// The three signalizer slot ids default to -1, the same value SetToNull uses for ids
            /// elsewhere in this file.
            /// </summary>
            public int signalizerSlotUniqid_1 = -1;
            public int signalizerSlotUniqid_2 = -1;
            public int signalizerSlotUniqid_3 = -1;
        }

        /// <summary>
        /// Groundbait record with a full capacity and a current capacity tracked separately.
        /// </summary>
        [Serializable]
        public class CGroundbaits
        {
            public int ID;
            public int amount;
            public int uniqueId;
            public int wear;
            public bool isUse;
            public float buyPrice;
            public float capacity;
            public float currentCapacity;
        }

        /// <summary>
        /// A fish kept in the fish net, with its weight and price.
        /// </summary>
        [Serializable]
        public class CFishNet
        {
            public int uid;
            public FishSpecies species;
            public float weight;
            public float price;
        }

        /// <summary>
        /// Aquarium slot; a new one is available, holds up to 10 fish and has 1.5 as both weight
        /// limits.
        /// </summary>
        [Serializable]
        public class CAquarium
        {
            public int id;
            public bool isAvailable = true;
            public int maxCapacity = 10;
            public float maxFishWeight = 1.5f;
            public float maxFishGrowthWeight = 1.5f;

            /// <summary>
            /// Initialised at declaration so a new aquarium starts with an empty list instead of
            /// null.
            /// </summary>
            public List<CFishAquarium> fish = new List<CFishAquarium>();
        }

        [Serializable]
        public class CFishAquarium
        {
            public int uid;
            public FishSpecies species;
            public float weight;
            public float growthWeight;
            /// <summary>
            /// Feed level runs from 0 to 1 and starts full.
            /// </summary>
            public float currentFeed = 1f;
            public float lifeTime = 1f;
            public long timeDrop;

            /// <summary>
            /// Adds the feed amount and clamps the result to 0 through 1. For example, 0.8 + 0.5
            /// gives 1, and 0.2 - 0.3 gives 0.
            /// </summary>
            public void AddFeed(float feedValue)
            {
                this.currentFeed += feedValue;
                this.currentFeed = Mathf.Clamp(currentFeed, 0f, 1f);
            }

            /// <summary>
            /// Weight when placed plus weight gained since, for example 1.2 + 0.3 = 1.5.
            /// </summary>
            public float GetTotalWeight()
            {
                return weight + growthWeight;
            }
        }

        [Serializable]
        public class CTrophy
        {
            public int uid;
            public FishSpecies fishSpecies;
            public float fishWeight;
        }

        /// <summary>
        /// Active quest with its progress; isShowed starts false for a new quest.
        /// </summary>
        [Serializable]
        public class CQuest
        {
            public GameQuest gameQuest;
            public float curentObjectiveProgress;
            public bool isChanged;
            public bool isShowed = false;

            public int uid;
        }


        /// <summary>
        /// One assembled tackle setup made of one record per tackle type. Methods here change the
        /// records in place and set status to NoCompleted when a part becomes unusable.
        /// </summary>
        [Serializable]
        public class CSlots
        {
            public CRods rod;
            public CReels reel;
            public CLines line;
            public CLeaders leader;
            /// <summary>
            /// Named ffloat because float is a C# keyword.
            /// </summary>
            public CFloats ffloat;
            public CHooks hook;
            public CBaits bait;
            public CFeeders feeder;
            public CWeights weight;
            public string name = "Custom";
            /// <summary>
            /// Defaults to Empty, the first member of Status.
            /// </summary>
            public Status status;

            public Method method;

            public enum Status
            {
                Empty,
                NoCompleted,
                Completed
            }

            public enum Method
            {
                None,
                Float,
                Spinning,
                Feeder
            }

            /// <summary>
            /// Turns the slot's item ID into an index with GameManager.instance.GetIndexByItemId,
            /// then asks the matching catalog entry for its model prefab. Item types without a
            /// case, Accesories and Groundbaits, return null.
            /// </summary>
            public GameObject GetPrefabModel(ItemType itemType)
            {
                GameObject model = null;

                switch (itemType)
                {
                    case ItemType.Rod:
                        model = GameManager.instance.gameRods[GameManager.instance.GetIndexByItemId(itemType, this.rod.ID)].GetModelPrefab();
                        break;
                    case ItemType.Reel:
                        model = GameManager.instance.gameReels[GameManager.instance.GetIndexByItemId(itemType, this.reel.ID)].GetModelPrefab();
                        break;
                    case ItemType.Line:
                        model = GameManager.instance.gameLines[GameManager.instance.GetIndexByItemId(itemType, this.line.ID)].GetModelPrefab();
                        break;
                    case ItemType.Leader:
                        model = GameManager.instance.gameLeaders[GameManager.instance.GetIndexByItemId(itemType, this.leader.ID)].GetModelPrefab();
                        break;
                    case ItemType.Float:
                        model = GameManager.instance.gameFloats[GameManager.instance.GetIndexByItemId(itemType, this.ffloat.ID)].GetModelPrefab();
                        break;
                    case ItemType.Hook:
                        model = GameManager.instance.gameHooks[GameManager.instance.GetIndexByItemId(itemType, this.hook.ID)].GetModelPrefab();
                        break;
                    case ItemType.Bait:
                        model = GameManager.instance.gameBaits[GameManager.instance.GetIndexByItemId(itemType, this.bait.ID)].GetModelPrefab();
                        break;
                    case ItemType.Feeder:
                        model = GameManager.instance.gameFeeders[GameManager.instance.GetIndexByItemId(itemType, this.feeder.ID)].GetModelPrefab();
                        break;
                    case ItemType.Weight:
                        model = GameManager.instance.gameWeights[GameManager.instance.GetIndexByItemId(itemType, this.weight.ID)].GetModelPrefab();
                        break;
                    default:
                        break;
                }
                return model;
            }

            /// <summary>
            /// Returns the first problem found, in this order: 2 when rod, reel or bait is empty, 0
            /// when the rod's wear is 0, 1 when the reel's wear is 0, 2 when the setup is marked
            /// NoCompleted, and 3 when the rod is InOut or InUse. It returns -1 when none of these
            /// apply.
            /// </summary>
            public int CheckSlotAndRod()
            {
                // Checked before wear because an emptied record has wear -1, so its wear test
                // alone would not reveal that it is empty.
                if (this.rod.isNull || this.reel.isNull || this.bait.isNull)
                {
                    return 2;
                }

                if (this.rod.wear == 0)
                {
                    return 0;
                }

                if (this.reel.wear == 0)
                {
                    return 1;
                }

                // Catches setups that SetWearRodReel, SubLine or SubLastLeaderItemsByCut have
                // marked incomplete even when rod, reel and bait are still present.
                if (this.status == Status.NoCompleted)
                {
                    return 2;
                }

                if (this.rod.status == CRods.Status.InOut || this.rod.status == CRods.Status.InUse)
                {
                    return 3;
                }

                // -1 means the setup passed every check.
                return -1;
            }

            /// <summary>
            /// Stores the new wear value for the rod or reel. When it reaches 0, the setup is
            /// marked NoCompleted. A nonzero value does not set the status back to Completed, and
            /// other item types are ignored.
            /// </summary>
            public void SetWearRodReel(ItemType itemType, int val)
            {
                switch (itemType)
                {
                    case ItemType.Rod:
                        this.rod.wear = val;
                        if (this.rod.wear == 0)
                        {
                            this.status = Status.NoCompleted;
                            return;
                        }
                        break;
                    case ItemType.Reel:
                        this.reel.wear = val;
                        if (this.reel.wear == 0)
                        {
                            this.status = Status.NoCompleted;
                        }
                        break;
                    default:
                        break;
                }


            }

            /// <summary>
            /// setType 0 sets reel speed and setType 1 sets drag; any other value leaves the reel
            /// unchanged.
            /// </summary>
            public void SetReelSettings(int setType, float val, bool saveToPrefs = false)
            {
                if (setType == 0)
                {
                    this.reel.currentSpeed = val;
                }

                if (setType == 1)
                {
                    this.reel.currentDrag = val;
                }
            }

            /// <summary>
            /// Takes one bait from the player's inventory for the hook. Each inventory entry with
            /// the slot bait's ID is copied into the slot, which then holds amount 1, and the
            /// inventory entry loses one. For example, 3 in stock leaves 2.
            /// </summary>
            public void SubNaturalBait(GameObject currentBait)
            {
                // An empty bait slot has nothing to refill, so the inventory is not touched.
                if (this.bait.isNull)
                {
                    return;
                }

                bool anyHave = false;

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].ID == this.bait.ID)
                    {
                        this.bait.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i]);
                        // The slot holds a single bait while the inventory keeps the count.
                        this.bait.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].amount -= 1;

                        // An entry that reaches 0 is removed from the inventory list, not kept at
                        // amount 0.
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i]);
                        }
                        anyHave = true;
                    }
                }

                // No matching inventory entry: the slot bait is emptied, the player sees the
                // empty-hook message and the bait object in the scene is destroyed.
                if (!anyHave)
                {
                    this.bait.SetToNull();
                    GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BAIT_ON_HOOK_EMPTY"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
                    GameObject.Destroy(currentBait);
                }


            }

            /// <summary>
            /// Shortens the remaining line. For example, 50 - 60 gives -10, which empties the line,
            /// marks the setup NoCompleted and shows a message. An already empty line is left
            /// alone.
            /// </summary>
            public void SubLine(float subValue)
            {
                if (!this.line.isNull)
                {
                    this.line.lenght -= subValue;
                    if (this.line.lenght <= 0)
                    {
                        this.line.SetToNull();
                        this.status = Status.NoCompleted;
                        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("LINE_EMPTY"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
                    }
                }
            }

            public void SubLastLeaderItemsByCut(ItemType itemType = ItemType.Bait, FRod currentRod = null)
            {
                // With the iron_bait skill nothing is lost to a cut, so the method returns before
                // touching any objects or records.
                if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.iron_bait))
                {
                    return;
                }

                switch (itemType)
                {
                    // Hook loss takes the bait with it. currentRod must be non-null for this case
                    // and the Bait case, since both read its fields directly.
                    case ItemType.Hook:
                        {
                            if (currentRod.currentBait)
                            {
                                GameObject.Destroy(currentRod.currentBait.gameObject);
                                currentRod.currentBait = null;
                                this.bait.SetToNull();
                            }

                            // The setup is marked NoCompleted here only when a hook was present.
                            // When just the bait was removed, status stays as it was.
                            if (this.hook.isNull == false)
                            {
                                if (currentRod.currentHook)
                                {
                                    GameObject.Destroy(currentRod.currentHook.gameObject);
                                    currentRod.currentHook = null;
                                    this.hook.SetToNull();
                                }

                                this.status = Status.NoCompleted;
                            }

                            break;
                        }

                    // Destroys the lure object and empties the bait record when a lure is
                    // attached. The setup is marked NoCompleted in any case.
                    case ItemType.Bait:
                        {
                            if (currentRod.currentLure)
                            {
                                GameObject.Destroy(currentRod.currentLure.gameObject);
                                currentRod.currentLure = null;
                                this.bait.SetToNull();
                                Debug.Log("Zniszczylo obiekt przynety");
                            }

                            this.status = Status.NoCompleted;
                            break;
                        }

                    default:
                        break;
                }
            }


            /// <summary>
            /// Uses two lookups. The first finds the catalog index of this slot's item through
            /// _playerData.GetGameItemIndexByItemId, and the second reads Level from that catalog
            /// entry. The result is -1 when the record reference is null, the index is -1 or the
            /// type has no case, as with Leader, Accesories and Groundbaits.
            /// </summary>
            public int GetEquipmentLevel(ItemType itemType)
            {
                int level = -1;
                int itemIndex = -1;

                switch (itemType)
                {
                    case ItemType.Rod:
                        if (this.rod != null)
                            itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(ItemType.Rod, this.rod.ID);
                        break;
                    case ItemType.Reel:
                        if (this.reel != null)
                            itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(ItemType.Reel, this.reel.ID);
                        break;
                    case ItemType.Float:
                        if (this.ffloat != null)
                            itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(ItemType.Float, this.ffloat.ID);
                        break;
                    case ItemType.Feeder:
                        if (this.feeder != null)
                            itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(ItemType.Feeder, this.feeder.ID);
                        break;
                    case ItemType.Hook:
                        if (this.hook != null)
                            itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(ItemType.Hook, this.hook.ID);
                        break;
                    case ItemType.Bait:
                        if (this.bait != null)
                            itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(ItemType.Bait, this.bait.ID);
                        break;
                    case ItemType.Line:
                        if (this.line != null)
                            itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(ItemType.Line, this.line.ID);
                        break;
                    case ItemType.Weight:
                        if (this.weight != null)
                            itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(ItemType.Weight, this.weight.ID);
                        break;
                    default:
                        break;
                }


                // The second switch runs only with a valid index, so a missing item never indexes
                // a catalog array.
                if (itemIndex != -1)
                {
                    switch (itemType)
                    {
                        case ItemType.Rod:
                            level = GameManager.Instance.gameRods[itemIndex].Level;
                            break;
                        case ItemType.Reel:
                            level = GameManager.Instance.gameReels[itemIndex].Level;
                            break;
                        case ItemType.Float:
                            level = GameManager.Instance.gameFloats[itemIndex].Level;
                            break;
                        case ItemType.Feeder:
                            level = GameManager.Instance.gameFeeders[itemIndex].Level;
                            break;
                        case ItemType.Hook:
                            level = GameManager.Instance.gameHooks[itemIndex].Level;
                            break;
                        case ItemType.Bait:
                            level = GameManager.Instance.gameBaits[itemIndex].Level;
                            break;
                        case ItemType.Line:
                            level = GameManager.Instance.gameLines[itemIndex].Level;
                            break;
                        case ItemType.Weight:
                            level = GameManager.Instance.gameWeights[itemIndex].Level;
                            break;
                        default:
                            break;
                    }
                }

                return level;
            }
        }

        [Serializable]
        public class CSkills
        {
            public Skills skill;
            public bool isBuyed;
        }

        /// <summary>
        /// A personal best for one species; isNew starts true for a new record.
        /// </summary>
        [Serializable]
        public class CPersonalRecords
        {
            public FishSpecies fishSpecies;
            public float weight;
            public string catchDate;
            public int mapId;

            public bool isNew = true;
        }
    }

    /// <summary>
    /// States take implicit values from 0 in declaration order.
    /// </summary>
    public enum GameState
    {
        Presentation,       //Menu state before player change his profile
        ProfileChange,      //Change profile
        MainMenu,           //Main game menu
        LoadingMap,         //Loading game levels
        Gameplay,           //Gameplay
        FishFight,           //Get Fish
        FishCatchPanel
    }

    public enum ControllerType
    {
        KeyboardMouse,
        GamePad
    }

    /// <summary>
    /// Coroutine that must be started with StartCoroutine; it waits the given whole number of
    /// seconds, scaled by Time.timeScale, and then stops vibration on player.
    /// </summary>
    private IEnumerator StopVibrationAfterSeconds(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        player.StopVibration();
    }

    /// <summary>
    /// Loads a scene on top of the current ones, then unloads the previously added scene. While the
    /// load runs, addectiveSceneLoading is true.
    /// </summary>
    private IEnumerator LoadAddectiveSceneAsync(string name)
    {
        AsyncOperation loadOperation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
        // Set after LoadSceneAsync has started, and it stays true across the yields until the end
        // of this coroutine.
        addectiveSceneLoading = true;
        yield return loadOperation;

        // Runs only after the new scene has finished loading, so the old and new scenes both exist
        // for a moment. addectiveSceneLoaded still holds the previous name here because it is
        // overwritten only below; "none" means no scene was added before.
        if (addectiveSceneLoaded != "none")
        {
            UnloadAddectiveScene();
        }

        // Records the new scene so the next call knows which scene to unload.
        addectiveSceneLoaded = name;
        addectiveSceneLoading = false;
    }

    #region Fish Species
    /// <summary>
    /// Members take implicit values 0 to 89 in declaration order. Inserting or reordering members
    /// shifts the numbers of all later ones, and any data that stores species as numbers would then
    /// map to different fish.
    /// </summary>
    public enum FishSpecies
    {
        BlackBullhead, //0
        Perch,
        SalmonSockeye,
        TroutRainbow,
        BassSmallmouth,
        PerchYellow,
        Asp,
        CommonBarbel,
        CommonBream,
        BreamSilver,
        Burbot,
        CarpCommon,
        CarpMirror,
        CarpSezan,
        CarpGrass,
        CarpSilver,
        CarpCrucian,
        CarpPrussian,
        CatfishChannel,
        CatfishFlathead,
        CatfishRedtail,
        CatfishWels,
        Chub,
        EuropeanGrayling,
        Ide,
        PickerelChain,
        PickerelGrass,
        PickerelRedfin,
        PikeAmur,
        PikeNorthern,
        PikeSoutherm,
        PikeMuskellunge,
        Roach,
        Tench,
        Zander,
        BassLargemouth,
        Bluegill,
        Pumpkinseed,
        AtlanticSalmon,
        CommonBleak,
        Huchen,
        BrookTrout,
        BrownTrout,
        EuropeanBass,
        AtlanticCod,
        CrocodileNeedlefish,
        EuropeanEel,
        EuropeanFlounder,
        Garfish,
        EuropeanSeaSturgeon,
        SeaTrout,
        Beluga,
        BaikalBlackGrayling,
        ChumSalmon,
        CohoSalmon,
        PinkSalmon,
        BarracudaGreat,
        BarracudaYellowtail,
        GrouperGiant,
        GrouperMalabar,
        LionfishRed,
        MahiMahi,
        SharkBlacktipReef,
        SharkTiger,
        SnapperGrey,
        TreadfishIndian,
        TrevallyGiant,
        TunaYellowfin,
        ZombieBass,
        BassStriped,
        DrumBlack,
        DrumRed,
        MarlinBlue,
        SharkDusky,
        SharkSandbar,
        SharkSilky,
        SharkSpinner,
        TunaBlackfin,
        TunnyLittle,
        SeabassBlack,
        MulletFlatheadGrey,
        SharkBlacktip,
        CharArctic,
        TroutDollyVarden,
        SalmonChinook,
        TroutCutthroat,
        TroutBull,
        WhitefishAlaska,
        SturgeonWhite,
        SturgeonGreen //89
    }

    /// <summary>
    /// Carries one species with its biggest recorded weight and the weight of the current fish, so
    /// the two can be compared.
    /// </summary>
    public class PersonalRecordArgs
    {
        public FishSpecies fishSpecies;
        public float biggestFishWeight, currentFishWeight;
    }
    #endregion
}
