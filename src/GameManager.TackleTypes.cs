/*
 * Defines the serializable tackle records that GameManager holds: rods, reels, lines, leaders,
 * baits, hooks and floats. Each record stores inspector-edited data and has helpers that build
 * Resources paths for prefabs, materials and sprites. The price helpers start from PriceNormal,
 * apply the SaleOff percentage, then apply the current player's merchant skill read from
 * SaveDataManager. Names and descriptions come from LanguageManager keys or from per-language
 * fields chosen by I2's current language. Baits and hooks also decide whether a fish will take
 * them: baits read the fish's type from GameManager.instance.gameFish, and hooks use a fixed
 * weight table by size. The only runtime state that changes is a bait's weight range, which is
 * rewritten once on its first predator check.
 */
using System;
using System.Linq;
using UnityEngine;


public partial class GameManager : MonoBehaviour
{
  

    /// <summary>
    /// Rod record edited in the inspector and serialized by Unity. Its enums are stored by
    /// position, so inserting or reordering members changes what existing assets and saved data
    /// mean.
    /// </summary>
    [System.Serializable]
    public class GameRods
    {
        public enum Type { Universal, Float, Spinning, Casting, Catfish, UnderIce, Feeder }
        public enum Action { Slow, Medium, Fast, ExtraFast }
        public enum ConstructionType { Segments, Telescopic }

        public string name;
        public string name_language_key = ""; //NAZWA TŁUMACZONA JEŻELI PUSTA TO name
        public string descriptionLangKeyShort = "";
        public string descriptionLangKeyFull = "";
        public int id;
        /// <summary>
        /// The default is only a folder prefix. GetModelPrefab puts GameItemsPrefabs/ in front of
        /// it, so any value here is relative to that root.
        /// </summary>
        public string modelPath = "Models/Rods/";
        public string model3dViewPath = "Models/Rods/";
        /// <summary>
        /// GetRenderImage indexes this array directly. A null entry marks a render that is absent
        /// and yields null rather than a load.
        /// </summary>
        public string[] imageRendersPath;
        public string imagePath = "Icons/Rods/";
        public string logoBrandImagePath = "";
        public Type type;
        public string length;
        public float strength = 2.0f;
        public string weight;
        public Vector2 cw;
        public Action action;
        public int maxRange = 15; //m
        public int numOfSegments = 3;
        public ConstructionType constructionType;
        public int Level = 1;
        public bool isNew = false;
        public bool isInShop = true;

        /// <summary>
        /// PriceNormal is a whole-number base price and SaleOff is read as a percentage: 0 leaves
        /// the base unchanged and 100 brings it to zero. Values outside that span go straight into
        /// the formula.
        /// </summary>
        public int PriceNormal = 0;
        public int SaleOff = 0; //% - wielkosc znizki wartosc od 1 do 100

        /// <summary>
        /// Resources.Load returns null when nothing exists at the path, and the as-cast also gives
        /// null when the asset found is not a GameObject, so callers must expect null.
        /// </summary>
        public GameObject GetModelPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + modelPath) as GameObject;
        }
        public GameObject Get3DModelViewPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + model3dViewPath) as GameObject;
        }
       
        /// <summary>
        /// Loads a Sprite from Icons/ followed by imagePath exactly as stored. A missing asset
        /// yields null.
        /// </summary>
        public Sprite GetIconImage()
        {
            return Resources.Load<Sprite>("Icons/" + imagePath);
        }
        /// <summary>
        /// The brand logo is looked up under Icons/Brand Loga/. An empty logoBrandImagePath makes
        /// the folder path itself the load target.
        /// </summary>
        public Sprite GetLogoBrandImage()
        {
            return Resources.Load<Sprite>("Icons/Brand Loga/" + logoBrandImagePath);
        }
        /// <summary>
        /// A null entry returns null without touching Resources. An index outside imageRendersPath,
        /// or a null array, throws instead of returning null.
        /// </summary>
        public Sprite GetRenderImage(int index)
        {
            if (imageRendersPath[index] == null)
                return null;

            return Resources.Load<Sprite>("Renders/Rods/" + imageRendersPath[index]);
        }
        public float GetPrice()
        {
            // Example: PriceNormal 200 and SaleOff 25 give 200 - 200 * 0.25 = 150. With
            // merchant_10p that becomes 135, and with merchant_5p it becomes 142.5.
            float finalPrice = PriceNormal - PriceNormal * ((float)SaleOff * 0.01f);

            // The two merchant skills do not stack. The else-if applies only the 10% cut when the
            // player owns both, and the skill cut is taken from the already discounted price.
            if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
            {
                // -10% Skill
                finalPrice -= finalPrice * 0.1f;
            }
            else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
            {
                // -5% Skill
                finalPrice -= finalPrice * 0.05f;
            }

            // Rounds to two decimals: 123.456 becomes 12345.6, rounds to 12346, then 123.46.
            // Mathf.Round sends an exact half to the even integer.
            finalPrice = Mathf.Round(finalPrice * 100f) / 100f;

            return finalPrice;
        }


        /// <summary>
        /// descType is matched case-sensitively against SHORT and FULL. An empty key returns an
        /// empty string without calling LanguageManager, and any other descType returns a fixed
        /// placeholder text rather than throwing.
        /// </summary>
        public string GetDescription(string descType="SHORT")
        {
            if (descType == "SHORT" )
            {
                if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyShort);
            }

            if (descType == "FULL")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyFull);
            }

            return "desription incorect type";
        }


       

    }


    /// <summary>
    /// Reel record. Its loaders, price and description follow the same rules as the rod's, with
    /// renders read from Renders/Reels/.
    /// </summary>
    [System.Serializable]
    public class GameReels
    {
        public enum Type { Universal, Spinning, Casting, Feeder }

        public string name;
        public string name_language_key = ""; //NAZWA TŁUMACZONA JEŻELI PUSTA TO name
        public string descriptionLangKeyShort = "";
        public string descriptionLangKeyFull = "";
        public int id;
        public string modelPath = "Models/Reels/";
        public string model3dViewPath = "Models/Reels/";
        public string[] imageRendersPath;
        public string imagePath = "Icons/Reels/";
        public string logoBrandImagePath = "";
        public Type type;
        public Vector2 gearRatio;
        public float strength = 1.0f;
        public int size = 2000;
        public int Level = 1;
        public bool isNew = false;
        public bool isInShop = true;

        public int PriceNormal = 0;
        public int SaleOff = 0; //% - wielkosc znizki wartosc od 1 do 100

        public GameObject GetModelPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + modelPath) as GameObject;
        }
        public GameObject Get3DModelViewPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + model3dViewPath) as GameObject;
        }
   
        public Sprite GetIconImage()
        {
            return Resources.Load<Sprite>("Icons/" + imagePath);
        }
        public Sprite GetLogoBrandImage()
        {
            return Resources.Load<Sprite>("Icons/Brand Loga/" + logoBrandImagePath);
        }
        /// <summary>
        /// Same null-entry and index rules as the rod renders: a null slot gives null and an
        /// out-of-range index throws.
        /// </summary>
        public Sprite GetRenderImage(int index)
        {
            if (imageRendersPath[index] == null)
                return null;

            return Resources.Load<Sprite>("Renders/Reels/" + imageRendersPath[index]);
        }
        /// <summary>
        /// Same pipeline as the rod price: sale percentage first, then at most one merchant skill
        /// cut, then rounding to two decimals.
        /// </summary>
        public float GetPrice()
        {
            float finalPrice = PriceNormal - PriceNormal * ((float)SaleOff * 0.01f);

            if(SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
            {
                // -10% Skill
                finalPrice -= finalPrice * 0.1f;
            }
            else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
            {
                // -5% Skill
                finalPrice -= finalPrice * 0.05f;
            }

            finalPrice = Mathf.Round(finalPrice * 100f) / 100f;

            return finalPrice;
        }
        public string GetDescription(string descType="SHORT")
        {
            if (descType == "SHORT")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyShort);
            }

            if (descType == "FULL")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyFull);
            }

            return "desription incorect type";
        }
    }


    /// <summary>
    /// Line record. It adds two material paths on top of the usual prefab, icon and render helpers,
    /// and renders are read from Renders/Lines/.
    /// </summary>
    [System.Serializable]
    public class GameLines
    {
        public enum Type { Mono, Braid, Fluro }

        public string name;
        public string name_language_key = ""; //NAZWA TŁUMACZONA JEŻELI PUSTA TO name
        public string descriptionLangKeyShort = "";
        public string descriptionLangKeyFull = "";
        public int id;
        public string modelPath = "Models/Lines/";
        public string model3dViewPath = "Models/Lines/";
        /// <summary>
        /// Both material paths are resolved under GameItemsPrefabs/ by GetMaterial and
        /// GetMaterialSzpula respectively, not under a Materials root.
        /// </summary>
        public string materialPath = "Materials/Lines/";
        public string materialSzpulaPath = "Materials/Lines/";
        public string[] imageRendersPath;
        public string imagePath = "Icons/Lines/";
        public string logoBrandImagePath = "";
        public Type type;
        public int length = 125;
        public float strength = 1.0f;
        public float size = 0.12f;
        public int Level = 1;
        public bool isNew = false;
        public bool isInShop = true;

        public int PriceNormal = 0;
        public int SaleOff = 0; //% - wielkosc znizki wartosc od 1 do 100

        public GameObject GetModelPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + modelPath) as GameObject;
        }

        public GameObject Get3DModelViewPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + model3dViewPath) as GameObject;
        }

        /// <summary>
        /// Returns null when the path is missing or points to an asset that is not a Material,
        /// because of the as-cast.
        /// </summary>
        public Material GetMaterial()
        {
            return Resources.Load("GameItemsPrefabs/" + materialPath) as Material;
        }
        public Material GetMaterialSzpula()
        {
            return Resources.Load("GameItemsPrefabs/" + materialSzpulaPath) as Material;
        }
       
        public Sprite GetIconImage()
        {
            return Resources.Load<Sprite>("Icons/" + imagePath);
        }
        public Sprite GetLogoBrandImage()
        {
            return Resources.Load<Sprite>("Icons/Brand Loga/" + logoBrandImagePath);
        }
        public Sprite GetRenderImage(int index)
        {
            if (imageRendersPath[index] == null)
                return null;

            return Resources.Load<Sprite>("Renders/Lines/" + imageRendersPath[index]);
        }
        /// <summary>
        /// Price example: PriceNormal 80 with SaleOff 50 gives 40. With merchant_5p it becomes 38,
        /// which rounds to 38.
        /// </summary>
        public float GetPrice()
        {
            float finalPrice = PriceNormal - PriceNormal * ((float)SaleOff * 0.01f);

            if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
            {
                // -10% Skill
                finalPrice -= finalPrice * 0.1f;
            }
            else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
            {
                // -5% Skill
                finalPrice -= finalPrice * 0.05f;
            }

            finalPrice = Mathf.Round(finalPrice * 100f) / 100f;

            return finalPrice;
        }


        public string GetDescription(string descType = "SHORT")
        {
            if (descType == "SHORT")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyShort);
            }

            if (descType == "FULL")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyFull);
            }

            return "desription incorect type";
        }



    }


    /// <summary>
    /// Leader record. Unlike rods, reels and lines, it keeps per-language names directly in
    /// name_language_EN and name_language_PL, and GetName picks between them.
    /// </summary>
    [System.Serializable]
    public class GameLeaders
    {

        public enum Type { Mono, Wire, Steel, Titanium }

        public string name;
        public string name_language_EN = "";
        public string name_language_PL = ""; 
        public string descriptionLangKeyShort = "";
        public string descriptionLangKeyFull = "";
        public int id;
        public string modelPath = "Models/Leaders/";
        public string model3dViewPath = "Models/Leaders/";
        public string materialPath = "Materials/Leaders/";
        public string[] imageRendersPath;
        public string imagePath = "Icons/Leaders/";
        public string logoBrandImagePath = "";
        public Type type;
        public float strength = 1.0f;
        public float size = 0.12f;
        public int Level = 1;
        public bool isNew = false;
        public bool isInShop = true;
        public int amount = 1;
        public int PriceNormal = 0;
        public int SaleOff = 0; //% - wielkosc znizki wartosc od 1 do 100

         public GameObject GetModelPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + modelPath) as GameObject;
        }
        public GameObject Get3DModelViewPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + model3dViewPath) as GameObject;
        }


        /// <summary>
        /// Loads the leader's Material from GameItemsPrefabs/ plus materialPath. A wrong type or a
        /// missing asset yields null.
        /// </summary>
        public Material GetMaterial()
        {
            return Resources.Load("GameItemsPrefabs/" + materialPath) as Material;
        }
       
        public Sprite GetIconImage()
        {
            return Resources.Load<Sprite>("Icons/" + imagePath);
        }
        public Sprite GetLogoBrandImage()
        {
            return Resources.Load<Sprite>("Icons/Brand Loga/" + logoBrandImagePath);
        }
        public Sprite GetRenderImage(int index)
        {
            if (imageRendersPath[index] == null)
                return null;

            return Resources.Load<Sprite>("Renders/Leaders/" + imageRendersPath[index]);
        }
        /// <summary>
        /// Same price pipeline as the other tackle: sale first, then at most one merchant skill,
        /// then two-decimal rounding.
        /// </summary>
        public float GetPrice()
        {
            float finalPrice = PriceNormal - PriceNormal * ((float)SaleOff * 0.01f);

            if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
            {
                // -10% Skill
                finalPrice -= finalPrice * 0.1f;
            }
            else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
            {
                // -5% Skill
                finalPrice -= finalPrice * 0.05f;
            }

            finalPrice = Mathf.Round(finalPrice * 100f) / 100f;

            return finalPrice;
           
        }

        /// <summary>
        /// Chooses the name from I2's current language string. English uses name_language_EN and
        /// Polish uses name_language_PL, each only when non-empty. Any other language, or an empty
        /// override, falls back to name. The match is exact, so a language labelled differently
        /// never selects an override.
        /// </summary>
        public string GetName()
        {
            var tmpName = name;
            switch (I2.Loc.LocalizationManager.CurrentLanguage)
            {
                case "English":
                    if (!string.IsNullOrEmpty(name_language_EN))
                        tmpName = name_language_EN;
                    break;
                case "Polish":
                    if (!string.IsNullOrEmpty(name_language_PL))
                        tmpName = name_language_PL;
                    break;
                default:
                    // Nothing to change
                    break;
            }

            return tmpName;
        }

        public string GetDescription(string descType = "SHORT")
        {
            if (descType == "SHORT")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyShort);
            }

            if (descType == "FULL")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyFull);
            }

            return "desription incorect type";
        }

    }

    /// <summary>
    /// Bait and lure record. Beyond the shared loaders and price, it has localized colour and fish
    /// lists and decides whether a fish species of a given weight takes it.
    /// </summary>
    [System.Serializable]

    public class GameBaits
    {

        public enum Type { Natural, Spinning }
        public enum TypeBait { None, Natural, Live }
        public enum TypeLure { None, Spoons, Spinners, SpinnersBait, Softbaits, Minnows, TopWaters, Frogs, Crankbaits }
        public enum CategoryLure { None, Minnows, TopWaters, Crankbaits, SoftBaits }
        public enum LureColor { White, Green, Red, Silver, Yellow, Opalescence, Gold, Blue, Black, Orange, Pink, Brown, Grey}

        public string name;
        public string name_languageKey = ""; //NAZWA TŁUMACZONA JEŻELI PUSTA TO name
        public string descriptionLangKeyShort = "";
        public string descriptionLangKeyFull = "";
        public int id;
        public string modelPath = "Models/Baits/";
        public string model3dViewPath = "Models/Baits/";
        public string[] imageRendersPath;
        public string imagePath = "Icons/Baits/";
        public string logoBrandImagePath = "";
        public Type type;
        /// <summary>
        /// Only Spinning baits use this range. CheckIsFishAccept rewrites it in place on the first
        /// predator check, so the inspector value is an input band rather than the range finally
        /// tested.
        /// </summary>
        public Vector2 weightFishAccept = new Vector2(0.0f, 3.0f);
        /// <summary>
        /// Natural baits check membership in this array, and the FISHATRACTIVE description lists
        /// it. Each value is also used as an index into GameManager.instance.gameFish.
        /// </summary>
        public FishSpecies[] acceptFish;
        /// <summary>
        /// The Range attribute applies to every field in the declaration below, so each gets an
        /// inspector slider from 0 to 100 holding whole numbers. It does not limit values set from
        /// code.
        /// </summary>
        [Range(0.0f, 100.0f)]
        public int efficacyBase = 20, efficacyMorning, efficacyNoon, efficacyEvening, efficacyNight;
        public float weight = 10.0f;
        public int amount = 1;
        public int Level = 1;
        public bool isNew = false;
        public bool isInShop = true;

        public float lenght = 1;
        public TypeBait typeOfBait = TypeBait.None;
        public LureColor[] lureColor;
        public TypeLure typeOfLure = TypeLure.None;
        public CategoryLure categoryOfLure = CategoryLure.None;
        public int PriceNormal = 0;
        public int SaleOff = 0; //% - wielkosc znizki wartosc od 1 do 100

        /// <summary>
        /// Stays zero until CheckIsFishAccept has remapped weightFishAccept once. After that it
        /// holds the remapped range and blocks a second remap. It is private without
        /// SerializeField, so Unity does not store it, and it starts at zero in every newly created
        /// instance.
        /// </summary>
        private Vector2 startedbaitValues;

        /// <summary>
        /// Builds a space-separated list of localized colour names in array order. An empty
        /// lureColor array returns an empty string.
        /// </summary>
        public string GetColorsListString()
        {
            string s = "";
            for(int i = 0; i < lureColor.Length; i++)
            {
                // Each colour enum name is upper-cased and used as a language key, so Opalescence
                // is looked up as OPALESCENCE. Every entry, including the last, is followed by a
                // space.
                s += LanguageManager.Instance.GetText(lureColor[i].ToString().ToUpper()) + " ";
            }

            return s;
        }

        public GameObject GetModelPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + modelPath) as GameObject;
        }
        public GameObject Get3DModelViewPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + model3dViewPath) as GameObject;
        }
        public Sprite GetIconImage()
        {
            return Resources.Load<Sprite>("Icons/" + imagePath);
        }
        public Sprite GetLogoBrandImage()
        {
            return Resources.Load<Sprite>("Icons/Brand Loga/" + logoBrandImagePath);
        }
        public Sprite GetRenderImage(int index)
        {
            if (imageRendersPath[index] == null)
                return null;

            return Resources.Load<Sprite>("Renders/Baits/" + imageRendersPath[index]);
        }
        /// <summary>
        /// Same price pipeline as the other tackle. Example: PriceNormal 15 and SaleOff 0 with
        /// merchant_10p gives 13.5.
        /// </summary>
        public float GetPrice()
        {
            float finalPrice = PriceNormal - PriceNormal * ((float)SaleOff * 0.01f);

            if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
            {
                // -10% Skill
                finalPrice -= finalPrice * 0.1f;
            }
            else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
            {
                // -5% Skill
                finalPrice -= finalPrice * 0.05f;
            }

            finalPrice = Mathf.Round(finalPrice * 100f) / 100f;

            return finalPrice;
        }
        public string GetName()
        {
            var tmpName = name;
            // Baits translate through a LanguageManager key rather than per-language fields. An
            // empty key keeps the raw name untouched.
            if (!string.IsNullOrEmpty(name_languageKey))
               tmpName = LanguageManager.Instance.GetText(name_languageKey);

            return tmpName;
        }

        public string GetDescription(string descType = "SHORT")
        {
            if (descType == "SHORT")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyShort);
            }

            if (descType == "FULL")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyFull);
            }

            // Lists each accepted species under a localized header, one bullet line per entry.
            // Because the species value is cast to an index into gameFish, that list must be
            // ordered to match FishSpecies. An empty acceptFish yields only the header line.
            if (descType == "FISHATRACTIVE")
            {
                string s = LanguageManager.Instance.GetText("ATTRACTIVE_FOR") + ": \n";
                for (int i = 0; i < acceptFish.Length; i++)
                    s += "• " + GameManager.instance.gameFish[(int)acceptFish[i]].GetFishName() + "\n";

                return s;

            }


            return "desription incorect type";
        }


        /// <summary>
        /// Routes by the pairing of fish type and bait type. Predators on spinning baits are judged
        /// by weight against a widened range, while natural baits accept only the species listed in
        /// acceptFish and ignore weight. fishWeight defaults to 0, which matters only for the
        /// spinning branch.
        /// </summary>
        public bool CheckIsFishAccept(FishSpecies fishSpecies, float fishWeight=0.0f)
        {
            // A spinning bait offered to a white fish, and any pairing not listed in these
            // branches, falls through to false.
            if (GameManager.instance.gameFish[(int)fishSpecies].type == GameManager.GameFish.Type.Predator && type == Type.Spinning)
            {
                Debug.Log("Startowa wartosc przynety:" + weightFishAccept);
                Debug.Log("Kolejna wartosc przynety 1:" + startedbaitValues);
                // The remap runs only while startedbaitValues is still zero. If weightFishAccept
                // is (0, 0), no band matches and the check reruns harmlessly on every call.
                if(startedbaitValues == new Vector2(0,0))
                {
                    // Each band maps the lower bound down to a fixed floor. Example: x = 3 lies in
                    // (2.5, 9.2] and becomes 2.5. An x at or below 0.01 matches no band and stays
                    // as set.
                    if (weightFishAccept.x > 0.01f && weightFishAccept.x <= 2.5f)
                    {
                        weightFishAccept.x = 0.01f;
                    }
                    else if (weightFishAccept.x > 2.5f && weightFishAccept.x <= 9.2f)
                    {
                        weightFishAccept.x = 2.5f;
                    }
                    else if (weightFishAccept.x > 9.2f && weightFishAccept.x <= 20f)
                    {
                        weightFishAccept.x = 8f;
                    }
                    else if (weightFishAccept.x > 20f && weightFishAccept.x <= 50f)
                    {
                        weightFishAccept.x = 14f;
                    }
                    else if (weightFishAccept.x > 50f && weightFishAccept.x <= 700f)
                    {
                        weightFishAccept.x = 22f;
                    }
                    else if (weightFishAccept.x > 700f)
                    {
                        weightFishAccept.x = 150f;
                    }
                    // The upper bound is mapped up by bands. Example: y = 10 lies in (9, 24] and
                    // becomes 60, so an inspector range of 3..10 is tested as 2.5..60. A y at or
                    // below 0.1 stays as set.
                    if (weightFishAccept.y > 0.1f && weightFishAccept.y <= 3f)
                    {
                        weightFishAccept.y = 3f;
                    }
                    else if (weightFishAccept.y > 3f && weightFishAccept.y <= 9f)
                    {
                        weightFishAccept.y = 12f;
                    }
                    else if (weightFishAccept.y > 9f && weightFishAccept.y <= 24f)
                    {
                        weightFishAccept.y = 60f;
                    }
                    else if (weightFishAccept.y > 24f && weightFishAccept.y <= 50f)
                    {
                        weightFishAccept.y = 120f;
                    }
                    else if (weightFishAccept.y > 50f && weightFishAccept.y <= 105f)
                    {
                        weightFishAccept.y = 350f;
                    }
                    else if (weightFishAccept.y > 105f && weightFishAccept.y <= 170f)
                    {
                        weightFishAccept.y = 650f;
                    }
                    else if (weightFishAccept.y > 170f && weightFishAccept.y <= 500f)
                    {
                        weightFishAccept.y = 900f;
                    }
                    else if (weightFishAccept.y > 500f)
                    {
                        weightFishAccept.y = 1800f;
                    }

                    // Storing the result here is what stops a second pass. Without it, each call
                    // would widen the band again: 2.5 falls in the first x band and would drop to
                    // 0.01, and 60 would rise to 900.
                    startedbaitValues = weightFishAccept;
                    Debug.Log("Kolejna wartosc przynety: 2" + startedbaitValues);
                }

                // Both bounds are inclusive, so with the range 2.5..60 a fish of exactly 60 is
                // accepted. A weight outside the range drops to the final false.
                if(fishWeight >= weightFishAccept.x && (fishWeight <= weightFishAccept.y))
                {
                    Debug.Log("Fish accept lure: "+ weightFishAccept + " weight:"+ fishWeight);
                    return true;
                }

             


            }
            else if (GameManager.instance.gameFish[(int)fishSpecies].type == GameFish.Type.WhiteFish && type == Type.Natural)
            {
                // Natural baits ignore fishWeight here. Acceptance depends only on LINQ Contains
                // over acceptFish, and a null array would throw.
                if (acceptFish.Contains(fishSpecies))
                {
                    Debug.Log("Fish accept bait weight:" + fishWeight);
                    return true;
                }
            }
            else if (GameManager.instance.gameFish[(int)fishSpecies].type == GameFish.Type.Predator && type == Type.Natural)
            {

                // Predators on natural baits use the same membership rule as white fish, so a
                // listed predator is accepted at any weight.
                if (acceptFish.Contains(fishSpecies))
                {
                    Debug.Log("Fish accept bait predator weight:" + fishWeight);
                    return true;
                }
            }

            return false;
        }

       


    }


    /// <summary>
    /// Hook record. Its size drives both the price surcharge and the fish weight range that
    /// CheckIsFishAccept tests.
    /// </summary>
    [System.Serializable]
    public class GameHooks
    {
        public enum Type { Aberdeen, Bait,Circle, Treble, Octopus, Carp, LiveBait, WideGap }
        public enum Zadzior { None, Barbless}
        /// <summary>
        /// Members run from the smallest hook to the largest. The member's position feeds GetPrice,
        /// so reordering or inserting members changes prices as well as the meaning of saved sizes.
        /// </summary>
        public enum Size { _16, _14, _12, _10, _9, _8, _7, _6, _5, _4, _3, _2, _1, _1x0, _2x0, _3x0, _4x0, _5x0, _6x0, _7x0, _8x0, _9x0, _10x0, _11x0, _12x0, _13x0, _14x0 }
        public string name;
        public string name_language_EN = "";
        public string name_language_PL = "";
        public string descriptionLangKeyShort = "";
        public string descriptionLangKeyFull = "";
        public int id;
        public string modelPath = "Models/Hooks/";
        public string model3dViewPath = "Models/Hooks/";
        public string[] imageRendersPath;
        public string imagePath = "Icons/Hooks/";
        public string logoBrandImagePath = "";
        public Type type;
        public Zadzior zadzior;
        public Size size;
        public string color = "Nickel";
        public int amount = 1;
        public int  Level =1;
        public bool isNew = false;
        public bool isInShop = true;


        public int PriceNormal = 0;
        public int SaleOff = 0; //% - wielkosc znizki wartosc od 1 do 100


        /// <summary>
        /// Turns the enum name into a display label: _16 becomes #16, and _1x0 becomes #1x0 and
        /// then #1/0.
        /// </summary>
        public string GetSizetext()
        {
            return size.ToString().Replace("_", "#").Replace("x", "/");
        }

        /// <summary>
        /// Every Size member has a case, so the default is reached only by an integer cast outside
        /// the enum. That returns (0, 0), which lets only a weight of exactly 0 pass. x is the
        /// smallest and y the largest accepted weight, and both grow with hook size.
        /// </summary>
        public Vector2 GetFishAcceptWeightBySize()
        {
            Vector2 fishAcceptWeight = new Vector2();
            switch (size)
            {
                case Size._16:
                    fishAcceptWeight = new Vector2(0.0f, 3.5f);
                    break;
                case Size._14:
                    fishAcceptWeight = new Vector2(0.4f, 5.3f);
                    break;
                case Size._12:
                    fishAcceptWeight = new Vector2(0.5f, 7.4f);
                    break;
                case Size._10:
                    fishAcceptWeight = new Vector2(0.7f, 10.3f);
                    break;
                case Size._9:
                    fishAcceptWeight = new Vector2(1f, 14.4f);
                    break;
                case Size._8:
                    fishAcceptWeight = new Vector2(1.4f, 20.2f);
                    break;
                case Size._7:
                    fishAcceptWeight = new Vector2(1.6f, 26.2f);
                    break;
                case Size._6:
                    fishAcceptWeight = new Vector2(1.8f, 31.5f);
                    break;
                case Size._5:
                    fishAcceptWeight = new Vector2(2.2f, 34.6f);
                    break;
                case Size._4:
                    fishAcceptWeight = new Vector2(2.4f, 45f);
                    break;
                case Size._3:
                    fishAcceptWeight = new Vector2(3.1f, 58.5f);
                    break;
                case Size._2:
                    fishAcceptWeight = new Vector2(4.1f, 81.9f);
                    break;
                case Size._1:
                    fishAcceptWeight = new Vector2(5.7f, 114.6f);
                    break;
                case Size._1x0:
                    fishAcceptWeight = new Vector2(9.2f, 160.5f);
                    break;
                case Size._2x0:
                    fishAcceptWeight = new Vector2(12.8f, 216.7f);
                    break;
                case Size._3x0:
                    fishAcceptWeight = new Vector2(17.3f, 292.5f);
                    break;
                case Size._4x0:
                    fishAcceptWeight = new Vector2(23.4f, 394.9f);
                    break;
                case Size._5x0:
                    fishAcceptWeight = new Vector2(31.6f, 533.1f);
                    break;
                case Size._6x0:
                    fishAcceptWeight = new Vector2(42.6f, 693.0f);
                    break;
                case Size._7x0:
                    fishAcceptWeight = new Vector2(55.4f, 935.0f);
                    break;
                case Size._8x0:
                    fishAcceptWeight = new Vector2(74.8f, 1122.0f);
                    break;
                case Size._9x0:
                    fishAcceptWeight = new Vector2(89.0f, 1342.0f);
                    break;
                case Size._10x0:
                    fishAcceptWeight = new Vector2(107.0f, 1616.0f);
                    break;
                case Size._11x0:
                    fishAcceptWeight = new Vector2(129.0f, 1940.0f);
                    break;
                case Size._12x0:
                    fishAcceptWeight = new Vector2(155.0f, 2328.0f);
                    break;
                case Size._13x0:
                    fishAcceptWeight = new Vector2(186.0f, 2793.0f);
                    break;
                case Size._14x0:
                    fishAcceptWeight = new Vector2(223.0f, 3352.0f);
                    break;
                default:
                    break;
            }

            return fishAcceptWeight;
        }
        public GameObject GetModelPrefab()
        {
           return Resources.Load("GameItemsPrefabs/" + modelPath) as GameObject;
        }
        public GameObject Get3DModelViewPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + model3dViewPath) as GameObject;
        }
      
        public Sprite GetIconImage()
        {
            return Resources.Load<Sprite>("Icons/" + imagePath);
        }
        public Sprite GetLogoBrandImage()
        {
            return Resources.Load<Sprite>("Icons/Brand Loga/" + logoBrandImagePath);
        }
        /// <summary>
        /// Renders come from Renders/Hooks/, with the same null-entry and index rules as the other
        /// tackle.
        /// </summary>
        public Sprite GetRenderImage(int index)
        {
            if (imageRendersPath[index] == null)
                return null;

            return Resources.Load<Sprite>("Renders/Hooks/" + imageRendersPath[index]);
        }
        public float GetPrice()
        {
            // Adds 10% of the base for each step of size position, then subtracts the sale from
            // the base rather than from the surcharged price. Example: PriceNormal 10, size _1x0
            // (position 13), SaleOff 10 gives 10 + 13 - 1 = 22, before the skill cut. _16 adds
            // nothing.
            float finalPrice = PriceNormal + PriceNormal * ((int)size * 0.1f) - PriceNormal * ((float)SaleOff * 0.01f);

            if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
            {
                // -10% Skill
                finalPrice -= finalPrice * 0.1f;
            }
            else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
            {
                // -5% Skill
                finalPrice -= finalPrice * 0.05f;
            }

            finalPrice = Mathf.Round(finalPrice * 100f) / 100f;

            return finalPrice;
        }


        /// <summary>
        /// Same language selection as the leader name: an exact match on English or Polish with a
        /// non-empty override, otherwise name.
        /// </summary>
        public string GetName()
        {
            var tmpName = name;
            switch (I2.Loc.LocalizationManager.CurrentLanguage)
            {
                case "English":
                    if (!string.IsNullOrEmpty(name_language_EN))
                        tmpName = name_language_EN;
                    break;
                case "Polish":
                    if (!string.IsNullOrEmpty(name_language_PL))
                        tmpName = name_language_PL;
                    break;
                default:
                    // Nothing to change
                    break;
            }

            return tmpName;
        }

        public string GetDescription(string descType = "SHORT")
        {
            if (descType == "SHORT")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyShort);
            }

            if (descType == "FULL")
            {
                if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";
                return LanguageManager.Instance.GetText(descriptionLangKeyFull);
            }

            return "desription incorect type";
        }

        /// <summary>
        /// Both ends are inclusive, and the table is rebuilt for each bound. Example: size _8 gives
        /// 1.4..20.2, so a fish of 20.2 is accepted and one of 20.3 is not.
        /// </summary>
        public bool CheckIsFishAccept(float fishWeight)
        {
          if( fishWeight >= GetFishAcceptWeightBySize().x && fishWeight <= GetFishAcceptWeightBySize().y)
                return true;

          return false;
        }
    }
    [System.Serializable]
    public partial class GameFloats
    {
        /// <summary>
        /// Float record. Its loaders resolve model, icon and logo paths with the same Resources
        /// roots as the other tackle types.
        /// </summary>
        public string name;
        public int id;
        public string[] imageRendersPath;
        public Type type;
        public bool isNightLight; //Czy posiada moduł nocny lampkę
        public bool isNew = false;
        public int PriceNormal = 0;
        public int SaleOff = 0; //% - wielkosc znizki wartosc od 1 do 100

        public GameObject GetModelPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + modelPath) as GameObject;
        }
        public GameObject Get3DModelViewPrefab()
        {
            return Resources.Load("GameItemsPrefabs/" + model3dViewPath) as GameObject;
        }
     
        public Sprite GetIconImage()
        {
            return Resources.Load<Sprite>("Icons/" + imagePath);
        }
        public Sprite GetLogoBrandImage()
        {
            return Resources.Load<Sprite>("Icons/Brand Loga/" + logoBrandImagePath);
        }
        /// <summary>
        /// Renders come from Renders/Floats/. A null entry gives null, and an out-of-range index or
        /// a null array throws.
        /// </summary>
        public Sprite GetRenderImage(int index)
        {
            if (imageRendersPath[index] == null)
                return null;
            return Resources.Load<Sprite>("Renders/Floats/" + imageRendersPath[index]);
        }
    }

}
