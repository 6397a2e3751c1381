using System;
using System.Collections.Generic;
using UnityEngine;
using UFS2.Tokens;
using UFS2;

public partial class GameManager : MonoBehaviour
{
	#region Ground baits

	[System.Serializable]
	public class GameGroundbait
	{
		public string name;
		/// <summary>
		/// Id is unique key for each groundbsit
		/// </summary>
		public int id;
		/// <summary>
		/// List of path to images renders
		/// </summary>
		public string[] imageRendersPath;

		public GameManager.FishSpecies fishSpecies;
		public bool isNew = false;

		//price
		public int PriceNormal = 0;
		public int SaleOff = 0;

		public string name_language_EN = "";
		public string name_language_PL = "";
		public string descriptionLangKeyShort = "";
		public string descriptionLangKeyFull = "";

		//------------
		//3D model
		public string modelPath = "Models/Groundbait/";
		//3D model for 3D view
		public string model3dViewPath = "Models/Groundbait/";

		//Icon
		public string imagePath = "Icons/Groundbait/";

		//Image/Sprite Brand
		public string logoBrandImagePath = "";

		//------------
		//Material cover
		public string materialCoverPath = "Groundbaits/";

		//Material particle
		public string materialParticlePath = "Groundbaits/";

		public int Level = 1;
		public float capacity = 1000.0f;
		public bool isInShop = true;
		//------------

		public GameObject GetModelPrefab()
		{
			Debug.Log(modelPath);
			return Resources.Load("GameItemsPrefabs/" + modelPath) as GameObject;
		}
		public GameObject Get3DModelViewPrefab()
		{
			return Resources.Load("GameItemsPrefabs/" + model3dViewPath) as GameObject;
		}
		/// <summary>
		/// imagePath is appended to "Icons/", so it is relative to that folder, and the default
		/// text already starts with a folder name.
		/// </summary>
		public Sprite GetIconImage()
		{
			return Resources.Load<Sprite>("Icons/" + imagePath);
		}
		public Sprite GetLogoBrandImage()
		{
			return Resources.Load<Sprite>("Icons/Brand Loga/" + logoBrandImagePath);
		}
		public Material GetCoverMaterial()
		{
			return Resources.Load("GameItemsPrefabs/" + materialCoverPath) as Material;
		}
		public Material GetParticleMaterial()
		{
			return Resources.Load("GameItemsPrefabs/" + materialParticlePath) as Material;
		}
		/// <summary>
		/// An empty array gives null. Otherwise index must be inside imageRendersPath. Paths are
		/// relative to "Renders/Groundbait/".
		/// </summary>
		public Sprite GetRenderImage(int index)
		{
            if (imageRendersPath.Length == 0) return null;
            if (imageRendersPath[index] == null) return null;

            return Resources.Load<Sprite>("Renders/Groundbait/" + imageRendersPath[index]);
		}
		/// <summary>
		/// Returns the per-language name only when the current I2 language is exactly "English" or
		/// "Polish" and that field is filled. Any other language, or an empty field, falls back to
		/// name.
		/// </summary>
		public string GetName()
		{
			string text = name;

			switch (I2.Loc.LocalizationManager.CurrentLanguage)
			{
				case "English":
					if (!string.IsNullOrEmpty(this.name_language_EN))
					{
						text = this.name_language_EN;
					}
					break;
				case "Polish":
					if (!string.IsNullOrEmpty(this.name_language_PL))
					{
						text = this.name_language_PL;
					}
					break;
			}

			return text;
		}
		/// <summary>
		/// Price is PriceNormal less SaleOff percent, then one merchant discount, rounded to two
		/// decimals. Example: 200 at SaleOff 25 gives 150; with merchant_10p it is 135, with only
		/// merchant_5p it is 142.5. merchant_10p is checked first, so a player with both skills
		/// gets only the 10 percent cut.
		/// </summary>
		public float GetPrice()
		{
			float price = PriceNormal - (PriceNormal * ((float)SaleOff * 0.01f));

			//skill
			if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
			{
				price -= (price * 0.1f);
			}
			else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
			{
				price -= (price * 0.05f);
			}
			// Rounds to cents so float noise from the percent multiplications does not show up in
			// prices or sums.
			price = Mathf.Round(price * 100) / 100;
			return price;
		}
		/// <summary>
		/// descType must be exactly "SHORT" or "FULL", case-sensitive. A missing key gives an empty
		/// string. Any other value gives a fixed non-empty text, not a translation.
		/// </summary>
		public string GetDescription(string descType = "SHORT")
		{
			if (descType == "SHORT")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyShort);
			}
			else
			if (descType == "FULL")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyFull);
			}
			return "desription incorect type";
		}

	}

	#endregion

	#region dlc
	[System.Serializable]
	public class GameDLC
	{
		/// <summary>
		/// Same as material name
		/// </summary>
		public string name;
		/// <summary>
		/// Id is unique key for each item
		/// </summary>
		public int id;
		/// <summary>
		/// for zmiana na czasrze gry
		/// </summary>
		public string name_language_key;


		public string descriptionLangKeyShort = "";
		public string descriptionLangKeyFull = "";

		/// <summary>
		/// List of path to images renders
		/// </summary>
		public string[] imageRendersPath;
		public string imagePath = "DLC/";


		/// <summary>
		/// DLC price is a fixed 10, so sales and merchant skills never change it.
		/// </summary>
		public float GetPrice()
		{
			return 10;
		}

	}
	#endregion

	#region Packages
	[System.Serializable]
	public class GamePackages
	{
		/// <summary>
		/// Same as material name
		/// </summary>
		public string name;
		/// <summary>
		/// Id is unique key for each item
		/// </summary>
		public int id;
		/// <summary>
		/// for zmiana na czasrze gry
		/// </summary>
		public string name_language_key;
		public bool isNew = false;

		//List of items in the package
		public ItemsPackage[] itemsPackage;
		/// <summary>
		/// Each entry names a catalogue item by type and id, plus how many of it the package holds.
		/// </summary>
		[System.Serializable]
		public class ItemsPackage
		{
			public ItemType itemType;
			public int itemId;
			public int itemAmount = 1;
		}

		//price
		public int PriceNormal = 0;
		public int SaleOff = 0;

		public string descriptionLangKeyShort = "";
		public string descriptionLangKeyFull = "";
		public string imagePath = "Packages/";

		public int Level = 1;
		//wait for more development or something else
		public bool isComimngSooon = true;
		public bool isInShop = true;

		/// <summary>
		/// imagePath is appended to "Packages/", so it is relative to that Resources folder.
		/// </summary>
		public Sprite GetImage()
		{
			return Resources.Load<Sprite>("Packages/" + imagePath);
		}
		/// <summary>
		/// Same price rule as the other shop items: 300 at SaleOff 10 gives 270, then 243 with
		/// merchant_10p or 256.5 with merchant_5p.
		/// </summary>
		public float GetPrice()
		{
			float price = PriceNormal - (PriceNormal * ((float)SaleOff * 0.01f));

			//skill
			if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
			{
				price -= (price * 0.1f);
			}
			else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
			{
				price -= (price * 0.05f);
			}
			price = Mathf.Round(price * 100) / 100;
			return price;
		}
		/// <summary>
		/// Same rules as the groundbait description: exact "SHORT" or "FULL", an empty key gives
		/// "", any other type gives the fixed text.
		/// </summary>
		public string GetDescription(string descType = "SHORT")
		{
			if (descType == "SHORT")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyShort);
			}
			else
			if (descType == "FULL")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyFull);
			}
			return "desription incorect type";
		}
	}
	#endregion

	#region Fish

	/// <summary>
	/// Bait or lure accepted by a fish
	/// </summary>
	[System.Serializable]
	public class AcceptFishBait
	{
		public string baitName;
		public int baitId;
		/// <summary>
		/// min and max give a range for this bait or lure. The lists that hold these entries are
		/// ordered from the best bait for the fish.
		/// </summary>
		public float min;
		public float max;
	}

	[System.Serializable]
	public class GameFish
	{
		public enum Type
		{
			/// <summary>
			/// Płoć, Leszcz, Karaś, Krąp...
			/// </summary>
			WhiteFish,
			/// <summary>
			/// Szczupaki, Sandacze, Amury,
			/// </summary>
			Predator
		}

		/// <summary>
		/// Name of the fish to display
		/// </summary>
		public string Name;

		/// <summary>
		/// Type fish forage or predator
		/// </summary>
		public Type type = Type.Predator;

		/// <summary>
		/// Name of fish in enum
		/// </summary>
		public FishSpecies speciesName;

		/// <summary>
		/// Path to fish models
		/// </summary>
		public string[] modelPath;

		/// <summary>
		/// Path to fish icons represent each model
		/// </summary>
		public string[] imagePath;

		/// <summary>
		/// Path to trohpy fish models
		/// </summary>
		public string[] modelTrophyPath;

		/// <summary>
		/// Max weigth of the fish
		/// </summary>
		public float maxWeight = 10.0f;

		/// <summary>
		/// Weight and length pairs of the fish
		/// </summary>
		public Vector2[] weightLenghtValues;
		public AnimationCurve weightLengthCurve;

		/// <summary>
		/// Multipler of the coins to reward player
		/// </summary>
		public float speciesCoins = 4.0f;

		/// <summary>
		/// Give points to ranking
		/// </summary>
		public int rankingPoint = 1;

		/// <summary>
		/// Description type of baits or lures, sort by best for this fish
		/// </summary>
		public List<AcceptFishBait> acceptFishBaits;
		public List<AcceptFishBait> acceptFishLures;

		/// <summary>
		/// Enable it, so you can get it in game
		/// </summary>
		public bool isEnabled = true;

		/// <summary>
		/// index must be inside imagePath. Paths are relative to "Icons/Fish/".
		/// </summary>
		public Sprite GetIconImage(int index)
		{
			return Resources.Load<Sprite>("Icons/Fish/" + imagePath[index]);
		}
		public float ConvertWeightFishToLength(float weight)
		{
			return FishWeightToLength.Instance.ConvertWeightFishToLength(speciesName, weight);
		}
		/// <summary>
		/// Rebuilds the curve from weightLenghtValues, one key per pair, x as the key time and y as
		/// its value. Existing keys are dropped first so repeated calls do not stack duplicates.
		/// </summary>
		public void SetupCurvesWeight()
		{
			weightLengthCurve.keys = null;
			for (int i = 0; i < weightLenghtValues.Length; i++)
			{
				weightLengthCurve.AddKey(weightLenghtValues[i].x, weightLenghtValues[i].y);
			}
		}
		/// <summary>
		/// Scale grows linearly with the converted length: a length of 54 gives a factor of about
		/// 1.0, and 100 gives 1.85. Without a FishWeightToLength instance the fish keeps unit
		/// scale.
		/// </summary>
		public Vector3 GetFishScale(float weight)
		{
			if (!FishWeightToLength.Instance) return Vector3.one;

			float length = FishWeightToLength.Instance.ConvertWeightFishToLength(speciesName, weight);

			float scaleFactor = (length * 0.0185f);
			return Vector3.one * scaleFactor;
		}
		/// <summary>
		/// _modelPath is relative to Resources/GameItemsPrefabs/Fish.
		/// </summary>
		public GameObject GetModelPrefab(string _modelPath)
		{
			return Resources.Load("GameItemsPrefabs/Fish/" + _modelPath) as GameObject;
		}
		/// <summary>
		/// Splits 0..maxWeight into equal bands, one per trophy model, heavier fish get later
		/// entries. Example: maxWeight 10 with 4 models gives bands of 2.5, so weight 6 picks index
		/// 2. Weight is clamped to maxWeight first, and an exact maxWeight would give index 4,
		/// which the next check pulls back to the last model.
		/// </summary>
		public GameObject GetTrophyModelPrefab(float weight)
		{
			if (weight > maxWeight) weight = maxWeight;

			float scaleFactor = maxWeight / modelTrophyPath.Length;
			int index = (int)(weight / scaleFactor);
			if (index >= modelTrophyPath.Length) index = modelTrophyPath.Length - 1;

			return Resources.Load("GameItemsPrefabs/Fish Trophies/" + modelTrophyPath[index]) as GameObject;
		}
		/// <summary>
		/// Same banding as the trophy lookup, over modelPath: maxWeight 10 with 5 models gives
		/// bands of 2, so weight 3.9 picks index 1.
		/// </summary>
		public GameObject GetFishModel(float weight)
		{
			if (weight > maxWeight) weight = maxWeight;

			float scaleFactor = maxWeight / modelPath.Length;
			int index = (int)(weight / scaleFactor);
			if (index >= modelPath.Length) index = modelPath.Length - 1;

			return GetModelPrefab(modelPath[index]);
		}
		/// <summary>
		/// Bands are counted over modelPath but the index is used on imagePath, so imagePath needs
		/// an icon at every model index, in the same order.
		/// </summary>
		public Sprite GetFishIcon(float weight)
		{
			if (weight > maxWeight) weight = maxWeight;

			float scaleFactor = maxWeight / modelPath.Length;
			int index = (int)(weight / scaleFactor);
			if (index >= modelPath.Length) index = modelPath.Length - 1;

			return GetIconImage(index);
		}
		public string GetFishName()
		{
			return GameManager.GetFishNameFromSpecies(speciesName);
		}
	}
	#endregion

	#region Locations
	[System.Serializable]
	public class GameLocations
	{
		/// <summary>
		/// Name refered to game scene name keeping in Scene Management
		/// </summary>
		public string name;
		/// <summary>
		/// Name of the Map scene
		/// </summary>
		public string sceneName;
		/// <summary>
		/// Id of loaded scene from Build scene properties
		/// </summary>
		public int sceneID;

		public string descriptionLangKey = "_MAP_DESCRIPTION";

		/// <summary>
		/// Level you that should be reach for this map
		/// </summary>
		public int levelrequired = 1;

		/// <summary>
		/// Price of licence of this map
		/// </summary>
		public int licensePrize = 50;

		/// <summary>
		/// This map is enabled or not to show in list
		/// </summary>
		public bool isEnabled = false;
		public bool isNew = false;
		public bool isCommingSoon = false;

		/// <summary>
		/// Image of the map for showing in map list
		/// </summary>
		public Sprite mapLogo;
		/// <summary>
		/// List of the screens of the map
		/// </summary>
		public string[] screensMapPath;
		public Sprite[] mapScreens;

		/// <summary>
		/// Hidden in the Inspector, but still serialized because the field is public.
		/// </summary>
		[HideInInspector] public int startWeatherIndex = 0;
		[HideInInspector] public int startDayTimeIndex = 1;

		/// <summary>
		/// List of species of fish to catch
		/// </summary>
		public FishSpecies[] fishSpecies;

		/// <summary>
		/// screenIndex must be inside screensMapPath. The paths are loaded at call time, separate
		/// from the mapScreens sprites.
		/// </summary>
		public Sprite GetScreenMapImage(int screenIndex)
		{
			return Resources.Load<Sprite>("Maps/Screens/" + screensMapPath[screenIndex]);
		}
		/// <summary>
		/// Adds a colored, bold header and the fish names, separated by commas, using Unity
		/// rich-text tags, so the target label must have rich text on. With no species only the
		/// translated description is returned.
		/// </summary>
		public string GetDescriptionLocationWithFish()
		{
			string desc = LanguageManager.Instance.GetText(descriptionLangKey);
			if (fishSpecies.Length > 0)
			{
				desc += ("\n\n<color=#03A0F2><b>" + LanguageManager.Instance.GetText("FISH_ON_THE_MAP") + "</b></color>\n\n");
				for (int i = 0; i < fishSpecies.Length; i++)
				{
					if (i == fishSpecies.Length - 1)//no comma after the last one
					{
						desc += GameManager.GetFishNameFromSpecies(fishSpecies[i]);
					}
					else
					{
						desc += GameManager.GetFishNameFromSpecies(fishSpecies[i]) + ", ";
					}
				}
			}
			return desc;
		}
	}
	#endregion

	#region Weights
	[System.Serializable]
	public class GameWeights
	{
		/// <summary>
		/// Name of weight
		/// </summary>
		public string name;
		/// <summary>
		/// Id is unique key for each weight
		/// </summary>
		public int id;
		/// <summary>
		/// List of path to images renders
		/// </summary>
		public string[] imageRendersPath;
		/// <summary>
		/// Type of weight drop
		/// </summary>
		public Type type;
		public bool isNew = false;

		//price
		public int PriceNormal = 0;
		public int SaleOff = 0;

		public string name_language_EN = "";
		public string name_language_PL = "";
		public string descriptionLangKeyShort = "";
		public string descriptionLangKeyFull = "";

		// _____________________________________________________
		//3D model
		public string modelPath = "Models/Weights/";
		//3D model for 3D view
		public string model3dViewPath = "Models/Weights/";

		//Icon
		public string imagePath = "Icons/Weights/";
		//Image/Sprite Brand
		public string logoBrandImagePath = "";

		// _____________________________________________________
		//Weight of the weight
		public float weight = 0.100f;

		public int Level = 1;
		public int amount = 1;
		public bool isInShop = true;
		//------------

		public enum Type
		{
			Ball,//kulowe
			Teardrop,//kroplówka
			Olive,//oliwka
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
		/// index must be inside imageRendersPath. A null entry gives null, other entries are loaded
		/// relative to "Renders/".
		/// </summary>
		public Sprite GetRenderImage(int index)
		{
			if (imageRendersPath[index] == null)
			{
				return null;
			}
			return Resources.Load<Sprite>("Renders/" + imageRendersPath[index]);
		}
		/// <summary>
		/// Same rule as groundbaits: the EN or PL field is used only for those two I2 language
		/// names and only when it is not empty, otherwise name.
		/// </summary>
		public string GetName()
		{
			string text = name;

			switch (I2.Loc.LocalizationManager.CurrentLanguage)
			{
				case "English":
					if (!string.IsNullOrEmpty(this.name_language_EN))
					{
						text = this.name_language_EN;
					}
					break;
				case "Polish":
					if (!string.IsNullOrEmpty(this.name_language_PL))
					{
						text = this.name_language_PL;
					}
					break;
			}

			return text;
		}
		/// <summary>
		/// Same price rule as groundbaits: sale percent first, then at most one merchant discount,
		/// rounded to two decimals.
		/// </summary>
		public float GetPrice()
		{
			float price = PriceNormal - (PriceNormal * ((float)SaleOff * 0.01f));

			//skill
			if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
			{
				price -= (price * 0.1f);
			}
			else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
			{
				price -= (price * 0.05f);
			}
			price = Mathf.Round(price * 100) / 100;
			return price;
		}
		/// <summary>
		/// Same rules as the groundbait description: exact "SHORT" or "FULL", an empty key gives
		/// "", any other type gives the fixed text.
		/// </summary>
		public string GetDescription(string descType = "SHORT")
		{
			if (descType == "SHORT")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyShort);
			}
			else
			if (descType == "FULL")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyFull);
			}
			return "desription incorect type";
		}
	}
	#endregion

	#region Accesories
	[System.Serializable]
	public class GameAccesories
	{
		/// <summary>
		/// Name of accesories
		/// </summary>
		public string name;
		/// <summary>
		/// Id is unique key for each accesorie
		/// </summary>
		public int id;
		/// <summary>
		/// List of path to images renders
		/// </summary>
		public string[] imageRendersPath;
		/// <summary>
		/// Type of accesory
		/// </summary>
		public Type type;
		public bool isNew = false;

		//price
		public int PriceNormal = 0;
		public int SaleOff = 0;

		public string name_language_EN = "";
		public string name_language_PL = "";
		public string descriptionLangKeyShort = "";
		public string descriptionLangKeyFull = "";

		//3D model
		public string modelPath = "Models/Accessories/";
		//3D model for 3D view
		public string model3dViewPath = "Models/Accessories/";
		//Icon
		public string imagePath = "Icons/Accessories/";
		//Image/Sprite Brand
		public string logoBrandImagePath = "";

		public int Level = 1;
		public bool isInShop = true;

		public enum Type
		{
			RodSupport,
			Signalizers,
			Slingshots,
		}

		public GameObject GetModelPrefab()
		{
			Debug.Log(modelPath);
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
		/// An empty array gives null, otherwise index must be in range. Paths are relative to
		/// "Renders/".
		/// </summary>
		public Sprite GetRenderImage(int index)
		{
			if (imageRendersPath.Length == 0) return null;

			if (imageRendersPath[index] == null)
			{
				return null;
			}
			return Resources.Load<Sprite>("Renders/" + imageRendersPath[index]);
		}
		/// <summary>
		/// Same rule as groundbaits: the EN or PL field is used only for those two I2 language
		/// names and only when it is not empty, otherwise name.
		/// </summary>
		public string GetName()
		{
			string text = name;

			switch (I2.Loc.LocalizationManager.CurrentLanguage)
			{
				case "English":
					if (!string.IsNullOrEmpty(this.name_language_EN))
					{
						text = this.name_language_EN;
					}
					break;
				case "Polish":
					if (!string.IsNullOrEmpty(this.name_language_PL))
					{
						text = this.name_language_PL;
					}
					break;
			}

			return text;
		}
		/// <summary>
		/// Same price rule as groundbaits: sale percent first, then at most one merchant discount,
		/// rounded to two decimals.
		/// </summary>
		public float GetPrice()
		{
			float price = PriceNormal - (PriceNormal * ((float)SaleOff * 0.01f));

			//skill
			if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
			{
				price -= (price * 0.1f);
			}
			else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
			{
				price -= (price * 0.05f);
			}
			price = Mathf.Round(price * 100) / 100;
			return price;
		}
		/// <summary>
		/// Same rules as the groundbait description: exact "SHORT" or "FULL", an empty key gives
		/// "", any other type gives the fixed text.
		/// </summary>
		public string GetDescription(string descType = "SHORT")
		{
			if (descType == "SHORT")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyShort);
			}
			else
			if (descType == "FULL")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyFull);
			}
			return "desription incorect type";
		}
	}
	#endregion

	#region Feeders
	[System.Serializable]
	public class GameFeeders
	{
		/// <summary>
		/// Name of feeder
		/// </summary>
		public string name;
		/// <summary>
		/// Id is unique key for each feeder
		/// </summary>
		public int id;
		/// <summary>
		/// List of path to images renders
		/// </summary>
		public string[] imageRendersPath;
		/// <summary>
		/// Type of feeder drop
		/// </summary>
		public Type type;
		public bool isNew = false;

		//price
		public int PriceNormal = 0;
		public int SaleOff = 0;

		public string name_language_key = "";
		public string descriptionLangKeyShort = "";
		public string descriptionLangKeyFull = "";

		// _____________________________________________________
		//3D model
		public string modelPath = "Models/Feeders/";
		//3D model for 3D view
		public string model3dViewPath = "Models/Feeders/";

		//Icon
		public string imagePath = "Icons/Feeders/";
		//Image/Sprite Brand
		public string logoBrandImagePath = "";

		// _____________________________________________________
		//Weight of the feeder
		public float weight = 10f;

		/// <summary>
		/// Capacity of the feeder in grams
		/// </summary>
		public float capacity = 10f;

		public int Level = 1;
		public int amount = 1;
		public bool isInShop = true;
		//------------

		public enum Type
		{
			Feeder,
			Sinker,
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
		/// index must be inside imageRendersPath. Paths are relative to "Renders/Feeders/".
		/// </summary>
		public Sprite GetRenderImage(int index)
		{
			if (imageRendersPath[index] == null)
			{
				return null;
			}
			return Resources.Load<Sprite>("Renders/Feeders/" + imageRendersPath[index]);
		}
		/// <summary>
		/// Same price rule as groundbaits: sale percent first, then at most one merchant discount,
		/// rounded to two decimals.
		/// </summary>
		public float GetPrice()
		{
			float price = PriceNormal - (PriceNormal * ((float)SaleOff * 0.01f));

			//skill
			if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
			{
				price -= (price * 0.1f);
			}
			else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
			{
				price -= (price * 0.05f);
			}
			price = Mathf.Round(price * 100) / 100;
			return price;
		}
		/// <summary>
		/// Same rules as the groundbait description: exact "SHORT" or "FULL", an empty key gives
		/// "", any other type gives the fixed text.
		/// </summary>
		public string GetDescription(string descType = "SHORT")
		{
			if (descType == "SHORT")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyShort);
			}
			else
			if (descType == "FULL")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyFull);
			}
			return "desription incorect type";
		}
	}
	#endregion

	#region Floats
	public partial class GameFloats
	{
		//texts
		public string name_language_key = "";
		public string descriptionLangKeyShort = "";
		public string descriptionLangKeyFull = "";

		// _____________________________________________________
		//3D model
		public string modelPath = "Models/Floats/";
		//3D model for 3D view
		public string model3dViewPath = "Models/Floats/";

		//Icon
		public string imagePath = "Icons/Floats/";
		//Image/Sprite Brand
		public string logoBrandImagePath = "";

		// _____________________________________________________
		//Weight of the float
		public float weight = 10f;

		/// <summary>
		/// Displacement of the float in grams
		/// </summary>
		public float displacement = 10f;

		public int Level = 1;
		public int amount = 1;
		public bool isInShop = true;

		public enum Type
		{
			Slider,
			Waggler,
			PoleFloats,
			Sport,
			Ball,
			Sinker,//Ciezarek
		}

		/// <summary>
		/// Same price rule as groundbaits: sale percent first, then at most one merchant discount,
		/// rounded to two decimals.
		/// </summary>
		public float GetPrice()
		{
			float price = PriceNormal - (PriceNormal * ((float)SaleOff * 0.01f));

			//skill
			if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_10p))
			{
				price -= (price * 0.1f);
			}
			else if (SaveDataManager.Instance.HasCurrentPlayerSkill(Skills.merchant_5p))
			{
				price -= (price * 0.05f);
			}
			price = Mathf.Round(price * 100) / 100;
			return price;
		}
		/// <summary>
		/// Same rules as the groundbait description: exact "SHORT" or "FULL", an empty key gives
		/// "", any other type gives the fixed text.
		/// </summary>
		public string GetDescription(string descType = "SHORT")
		{
			if (descType == "SHORT")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyShort)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyShort);
			}
			else
			if (descType == "FULL")
			{
				if (string.IsNullOrEmpty(descriptionLangKeyFull)) return "";

				return LanguageManager.Instance.GetText(descriptionLangKeyFull);
			}
			return "desription incorect type";
		}
	}
	#endregion

	#region Skills
	[System.Serializable]
	public class GameSkills
	{
		/// <summary>
		/// Skills of the game with different caregories
		/// </summary>
		public Skill[] skill;

		[System.Serializable]
		public class Skill
		{
			public Skills skillenum;
			/// <summary>
			/// For each skill
			/// </summary>
			public Sprite icon;
			/// <summary>
			/// For each skill - the are more than 1 skill points - set the amount
			/// </summary>
			public int costSkillPoints = 1;
			/// <summary>
			/// The id of the skill required to unlock this skill
			/// </summary>
			public int[] requireSkillsId;

			public string titleSkillLangKey;
			public string descSkillLangKey;
		}
	}
	#endregion

	#region Ranking

	/// <summary>
	/// Reward list for being in specific spot on ranking place
	/// </summary>
	[System.Serializable]
	public class RankingRewards
	{
		/// <summary>
		/// Reward in cash
		/// </summary>
		public float cash;

		/// <summary>
		/// Reward exp player
		/// </summary>
		public float exp;

		/// <summary>
		/// Reward quest points
		/// </summary>
		public int questPoints;
	}
	#endregion

	#region Rentier
	/// <summary>
	/// Rewards for being a rentier
	/// </summary>
	[System.Serializable]
	public class RentierRewards
	{
		/// <summary>
		/// Reward in cash
		/// </summary>
		public float cash;

		/// <summary>
		/// Reward exp player
		/// </summary>
		public float exp;

		/// <summary>
		/// Reward quest points
		/// </summary>
		public int questPoint;
	}
	#endregion

	#region Quests
	[System.Serializable]
	public class GameQuest
	{
		/// <summary>
		/// Unity stores enum fields as numbers, so new members belong at the end or existing quest
		/// assets change type.
		/// </summary>
		public enum Type
		{
			Common,
			Epic,
			Legendary,
			Weekly,
			Monthly
		}

		/// <summary>
		/// objectiveValue is documented by the numeric position of each member (0 for Catch_fish up
		/// to 4 for Catch_fish_by_species). Unity stores enum fields as numbers, so reordering or
		/// inserting members changes what saved quests mean.
		/// </summary>
		public enum QuestObjectiveType
		{
			Catch_fish,
			Spend_time,
			Catch_fish_by_weight,
			Catch_fish_total_weight,
			Catch_fish_by_species//with type objective fish
		}

		/// <summary>
		/// If this quest is turn on
		/// </summary>
		public bool isEnabled = true;

		/// <summary>
		/// The specific tag for quest for further functionability
		/// </summary>
		public int index = 0;

		/// <summary>
		/// Titile in text language key
		/// </summary>
		public string titleLangKey = "";

		/// <summary>
		/// The Level that player required to get this quest
		/// </summary>
		public int levelAvailable = 1;

		/// <summary>
		/// Rodzaj wyzwania
		/// </summary>
		public Type type = Type.Common;

		/// <summary>
		/// Rodzaj zadania
		/// </summary>
		public QuestObjectiveType questObjectiveType = QuestObjectiveType.Catch_fish;

		/// <summary>
		/// Obiektyw musi być spełniony do wartości, gdy ta wartość będzie przekroczona zadanie zostanie ukończone
		/// Jeżeli questObjectiveType == 0, to ilosc złowionej ryby,
		/// Jeżeli questObjectiveType == 1, to czas minut lowienia
		/// Jeżeli questObjectiveType == 2, to waga pojedyńczego złowienia
		/// Jeżeli questObjectiveType == 3, to waga całkowita złowioną
		/// Jeżeli questObjectiveType == 4, to ilośc danego gatunku ryby
		/// </summary>
		public float objectiveValue;

		/// <summary>
		/// Objektyw ryby jeżeli ustawiony
		/// </summary>
		public FishSpecies objectivefishSpecies = FishSpecies.BassSmallmouth;

		/// <summary>
		/// Reward in game money
		/// </summary>
		public int reward;

		/// <summary>
		/// Points for quest donwloading in the future
		/// </summary>
		public int points = 0;
	}
	#endregion

	#region Player Data

	[Serializable]
	public partial class PlayerData
	{
		/// <summary>
		/// Is is already called the base help panel for start game explaining
		/// If it's called make false this bool and then next not called again this help panel
		/// </summary>
		public bool startHelpPanelViaStart = false;

		public List<CPlayer> Player;
		public List<CRods> PlayerRods;
		public List<CReels> PlayerReels;
		public List<CLines> PlayerLines;
		public List<CLeaders> PlayerLeaders;
		public List<CBaits> PlayerBaits;
		public List<CHooks> PlayerHooks;
		public List<CFloats> PlayerFloats;
		public List<CFeeders> PlayerFeeders;
		public List<CWeights> PlayerWeights;
		public List<CAccesories> PlayerAccesories;
		public List<CGroundbaits> PlayerGroundbaits;

		/// <summary>
		/// Player equipment on boat
		/// </summary>
		public List<CSlots> PlayerSlotsEquip;

		/// <summary>
		/// This is auto save of player equipment
		/// </summary>
		public List<CSlots> PlayerSlotsEquipTemplate;

		/// <summary>
		/// Player shop basket save in game
		/// </summary>
		public CBasket PlayerShopBasket;

		/// <summary>
		/// List of the exp for each level of fish net
		/// </summary>
		public int[] fishNetMaxExp;

		/// <summary>
		/// List of the fish net capacity in level
		/// </summary>
		public float[] fishNetCapacity;

		/// <summary>
		/// Fish caught in fish net
		/// </summary>
		public List<CFishNet> PlayerFishNet;

		/// <summary>
		/// Fish in the player aquarium
		/// </summary>
		public List<CAquarium> PlayerAquarium;

		/// <summary>
		/// Trophy fishes
		/// </summary>
		public List<CTrophy> PlayerTrophy;

		/// <summary>
		/// Daily quests for player
		/// </summary>
		public List<CQuest> PlayerQuest;

		/// <summary>
		/// Weekly quests for player
		/// </summary>
		public List<CQuest> PlayerWeeklyQuest;

		/// <summary>
		/// Monthly quests for player
		/// </summary>
		public List<CQuest> PlayerMonthlyQuest;

		/// <summary>
		/// Player skills list inside with skill activity
		/// </summary>
		public List<CSkills> PlayerSkills;

		/// <summary>
		/// Steam player name
		/// </summary>
		public string steamPlayerName;

		/// <summary>
		/// Avatar for player steam
		/// </summary>
		public Texture2D steamAvatar;

		/// <summary>
		/// Player personal records of fish caught
		/// </summary>
		public List<CPersonalRecords> PlayerPersonalRecords;

		/// <summary>
		/// List of the witch license player unlocked
		/// </summary>
		public List<CLicences> PlayerLicences;

		/// <summary>
		/// Powerups tokens rare and premium obtainded by player
		/// </summary>
		public List<BoostToken> PlayerBoostTokens;

		/// <summary>
		/// Force shownig fish nwt if has any fish
		/// </summary>
		public bool forceShowFishNet = false;

		public float eagleEyesCoolDown;
		public float eagleEyesViewTimer;

		/// <summary>
		/// Getting id of the item from item list by unique id
		/// </summary>
		/// <param name="itemType">Type of item like rod, reel, line</param>
		/// <param name="uniqueItemId">Getting unique id of item</param>
		/// <returns></returns>
		public int GetItemIdByUniqueId(ItemType itemType, int uniqueItemId)
		{
			int itemId = -1;

			switch (itemType)
			{
				case ItemType.Rod:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[i].ID;
					break;
				case ItemType.Reel:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[i].ID;
					break;
				case ItemType.Line:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[i].ID;
					break;
				case ItemType.Leader:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders[i].ID;
					break;
				case ItemType.Float:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats[i].ID;
					break;
				case ItemType.Hook:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks[i].ID;
					break;
				case ItemType.Bait:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits[i].ID;
					break;
				case ItemType.Feeder:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders[i].ID;
					break;
				case ItemType.Weight:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights[i].ID;
					break;
				case ItemType.Accesories:
					for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories.Count; ++i)
						if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId == uniqueItemId)
							itemId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].ID;
					break;
			}

			return itemId;
		}
	}

	#endregion
}
