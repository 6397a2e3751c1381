using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#if USE_STEAMWORKS
using Steamworks;
#endif

public partial class ShopManager : MonoBehaviour
{
	public ShopManager.Categories CastItemTypeToShopCategory(GameManager.ItemType _itemType)
	{
		switch (_itemType)
		{
		case GameManager.ItemType.Rod:
			return ShopManager.Categories.Rods;
		case GameManager.ItemType.Reel:
			return ShopManager.Categories.Reels;
		case GameManager.ItemType.Line:
			return ShopManager.Categories.Lines;
		case GameManager.ItemType.Leader:
			return ShopManager.Categories.Leaders;
		case GameManager.ItemType.Float:
			return ShopManager.Categories.Floats;
		case GameManager.ItemType.Hook:
			return ShopManager.Categories.Hooks;
		case GameManager.ItemType.Bait:
			return ShopManager.Categories.Baits;
		case GameManager.ItemType.Feeder:
			return ShopManager.Categories.Feeders;
		case GameManager.ItemType.Weight:
			return ShopManager.Categories.Weights;
		case GameManager.ItemType.Accesories:
			return ShopManager.Categories.Accesories;
		default:
			return ShopManager.Categories.Rods;
		}
	}
	public GameManager.ItemType CastItemCategoryToType(ShopManager.Categories _itemCategory)
	{
		switch (_itemCategory)
		{
		case ShopManager.Categories.Rods:
			return GameManager.ItemType.Rod;
		case ShopManager.Categories.Reels:
			return GameManager.ItemType.Reel;
		case ShopManager.Categories.Lines:
			return GameManager.ItemType.Line;
		case ShopManager.Categories.Leaders:
			return GameManager.ItemType.Leader;
		case ShopManager.Categories.Floats:
			return GameManager.ItemType.Float;
		case ShopManager.Categories.Hooks:
			return GameManager.ItemType.Hook;
		case ShopManager.Categories.Baits:
			return GameManager.ItemType.Bait;
		case ShopManager.Categories.Lures:
			return GameManager.ItemType.Bait;
		case ShopManager.Categories.Feeders:
			return GameManager.ItemType.Feeder;
		case ShopManager.Categories.Weights:
			return GameManager.ItemType.Weight;
		case ShopManager.Categories.Accesories:
			return GameManager.ItemType.Accesories;
		default:
			return GameManager.ItemType.Rod;
		}
	}

	private void RefreshAllShopItemsButtons()
	{
		List<ShopItem> shopItem = new List<ShopItem>();
		shopItem.AddRange(ViewItemsContent.GetComponentsInChildren<ShopItem>());
		for(int i = 0; i<shopItem.Count; i++)
		{
		    shopItem[i].SetButtonsByLevelAndPrice();
		}
	}

	private bool StackItem(GameManager.ItemType itemType, int itemID)
	{
		int index = GameManager.Instance.GetIndexByItemId(itemType, itemID);

		switch (itemType)
		{
		    
		    // RODS, REELS, LINES
		    
		    case GameManager.ItemType.Rod:
                for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; m++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[m].ID == itemID)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[m].amount++;
                        Debug.Log("Stack item " + itemType.ToString());

			return true;

                    }
                }
			    break;

		    case GameManager.ItemType.Reel:
			    for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; m++)
			    {
				    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[m].ID == itemID)
				    {
					    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[m].amount++;
					    Debug.Log("Stack item " + itemType.ToString());

					    return true;

				    }

			    }
			    break;
		    case GameManager.ItemType.Line:
			    for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; m++)
			    {
				    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[m].ID == itemID &&
				        GameManager.Instance.gameLines[index].length ==
				        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[m].lenght
				       )
				    {
					    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[m].amount++;
					    Debug.Log("Stack item " + itemType.ToString());

					    return true;

				    }
			    }
			    break;

		    // BAIT
		    
		    case GameManager.ItemType.Bait:
			    for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; m++)
			    {
				    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[m].ID == itemID)
				    {
					    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[m].amount +=
						    GameManager.Instance.gameBaits[index].amount;
					    Debug.Log("Stack item " + itemType.ToString());

					    return true;

				    }

			    }
			    break;

		    // FEEDERS
		    
		    case GameManager.ItemType.Feeder:
			    for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; m++)
			    {
				    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[m].ID == itemID)
				    {
					    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[m].amount +=
						    GameManager.Instance.gameFeeders[index].amount;
					    Debug.Log("Stack item " + itemType.ToString());

					    return true;

				    }

			    }
			    break;
		    
		    // FLOATS
		    
		    case GameManager.ItemType.Float:
			    for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; m++)
			    {
				    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[m].ID == itemID)
				    {
					    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[m].amount +=
						    GameManager.Instance.gameFloats[index].amount;
					    Debug.Log("Stack item " + itemType.ToString());

					    return true;

				    }

			    }
			    break;
		    
		    // HOOKS
		    
		    case GameManager.ItemType.Hook:
			    for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; m++)
			    {
				    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[m].ID == itemID)
				    {

					    
					    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[m].amount +=
						    GameManager.Instance.gameHooks[index].amount;
					    Debug.Log("Stack item " + itemType.ToString());

					    return true;

				    }

			    }
			    break;
		    
		    // LEADERS
		    
		    case GameManager.ItemType.Leader:
			    for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; m++)
			    {
				    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[m].ID == itemID)
				    {
					    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[m].amount +=
						    GameManager.Instance.gameLeaders[index].amount;
					    Debug.Log("Stack item " + itemType.ToString());

					    return true;

				    }

			    }
			    break;
		    
		    // WEIGHTS
		    
		    case GameManager.ItemType.Weight:
			    for (int m = 0; m < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Count; m++)
			    {
				    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[m].ID == itemID)
				    {
					    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[m].amount +=
						    GameManager.Instance.gameWeights[index].amount;
					    Debug.Log("Stack item " + itemType.ToString());

					    return true;

				    }

			    }
			    break;
		    // ACCESSORIES
		    case GameManager.ItemType.Accesories:
			    break;
		    
		    case GameManager.ItemType.Groundbaits:
			    break;

		    default:
			    return false;
	    }

		return false;
	}

	#region Buy
	public void BuyItem(ShopManager.Categories category, int itemID, int amount, float price, string sortName = "ALL")
	{

		
		Debug.Log("Buy item: " + category.ToString() + " itemID: " + itemID);
		
		

		switch (category)
		{
			case Categories.Homepage:
				switch (sortName)
				{
					case "PACKAGES":
						for (int k = 0; k < GameManager.Instance.gamePackages.Length; k++)
						{
							if (GameManager.Instance.gamePackages[k].id == itemID) // check if the item is the same as the item ID...
							{

	

								if (GameManager.Instance.gamePackages[k].isComimngSooon)
								{
									return;
								}
								
								if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
								{
									return;
								}
						
								for (int i = 0; i < GameManager.Instance.gamePackages[k].itemsPackage.Length; i++)
								{
									BuyItem(
										CastItemTypeToShopCategory(GameManager.Instance.gamePackages[k].itemsPackage[i].itemType),
										GameManager.Instance.gamePackages[k].itemsPackage[i].itemId,
										GameManager.Instance.gamePackages[k].itemsPackage[i].itemAmount * amount, 0);

								}

							}
						}

						break;

					case "SETS":
						for (int k = 0; k < GameManager.Instance.gameSets.Length; k++)
						{
							if (GameManager.Instance.gameSets[k].id == itemID) // check if the item is the same as the item ID...
							{

								if (GameManager.Instance.gameSets[k].isComimngSooon)
								{
									return;
								}
								
								if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
								{
									return;
								}

								
								for (int i = 0; i < GameManager.Instance.gameSets[k].itemsPackage.Length; i++)
								{
									BuyItem(
										CastItemTypeToShopCategory(GameManager.Instance.gameSets[k].itemsPackage[i].itemType),
										GameManager.Instance.gameSets[k].itemsPackage[i].itemId,
										GameManager.Instance.gameSets[k].itemsPackage[i].itemAmount * amount, 0);


								}

							}
						}

						break;
				}

				break;
			case Categories.Rods:

				for (int i = 0; i < GameManager.Instance.gameRods.Length; i++)
				{
					if (GameManager.Instance.gameRods[i].id == itemID) // check if the item is the same as the item ID...
					{
						
						
						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}

						
							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Rod, itemID) == false)
								{
									GameManager.PlayerData.CRods newItem = new GameManager.PlayerData.CRods(); // create new player item
									// set params of new item
									newItem.amount = 1;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Add(newItem);
								}
							}
						
	
					}


				}
				break;

			case Categories.Reels:

				for (int i = 0; i < GameManager.Instance.gameReels.Length; i++)
				{
					if (GameManager.Instance.gameReels[i].id == itemID) // check if the item is the same as the item ID...
					{
	
						
						
						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Reel, itemID) == false)
								{
									GameManager.PlayerData.CReels newItem = new GameManager.PlayerData.CReels(); // create new player item
									// set params of new item
									newItem.amount = 1;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Add(newItem);
								}
							}
						

					}


				}
				
				
				#if USE_STEAMWORKS
				if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox() == false && price > 0f)
				if (SteamUserStats.GetAchievement("FIRST_REEL_ACHIEVEMENT", out var result))
					if (result == false)
						if (SteamUserStats.SetAchievement("FIRST_REEL_ACHIEVEMENT"))
							SteamUserStats.StoreStats();
				#endif
				break;

			case Categories.Lines:

				for (int i = 0; i < GameManager.Instance.gameLines.Length; i++)
				{
					if (GameManager.Instance.gameLines[i].id == itemID) // check if the item is the same as the item ID...
					{


						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Line, itemID) == false)
								{
									GameManager.PlayerData.CLines newItem = new GameManager.PlayerData.CLines(); // create new player item
									// set params of new item
									newItem.amount = 1;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									newItem.lenght = GameManager.Instance.gameLines[i].length;
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Add(newItem);
								}
							}
						

					}


				}
				break;

			

			case Categories.Leaders:

				for (int i = 0; i < GameManager.Instance.gameLeaders.Length; i++)
				{
					if (GameManager.Instance.gameLeaders[i].id == itemID) // check if the item is the same as the item ID...
					{



						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Leader, itemID) == false)
								{
									GameManager.PlayerData.CLeaders newItem = new GameManager.PlayerData.CLeaders(); // create new player item
									// set params of new item
									newItem.amount = 1;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Add(newItem);
								}
							}
						

					}


				}
				break;

			case Categories.Floats:

				for (int i = 0; i < GameManager.Instance.gameFloats.Length; i++)
				{
					if (GameManager.Instance.gameFloats[i].id == itemID) // check if the item is the same as the item ID...
					{



						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Float, itemID) == false)
								{
									GameManager.PlayerData.CFloats newItem = new GameManager.PlayerData.CFloats(); // create new player item
									// set params of new item
									newItem.amount = 1;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Add(newItem);
								}
							}
						

					}


				}
				break;

			case Categories.Hooks:

				for (int i = 0; i < GameManager.Instance.gameHooks.Length; i++)
				{
					if (GameManager.Instance.gameHooks[i].id == itemID) // check if the item is the same as the item ID...
					{




						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Hook, itemID) == false)
								{
									GameManager.PlayerData.CHooks newItem = new GameManager.PlayerData.CHooks(); // create new player item
									// set params of new item
									newItem.amount = GameManager.Instance.gameHooks[
										GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Hook, itemID)].amount;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Add(newItem);
								}
							}
						

					}
				}
				break;

			case Categories.Feeders:

				for (int i = 0; i < GameManager.Instance.gameFeeders.Length; i++)
				{
					if (GameManager.Instance.gameFeeders[i].id == itemID) // check if the item is the same as the item ID...
					{

					
						
						
						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Feeder, itemID) == false)
								{
									GameManager.PlayerData.CFeeders newItem =
										new GameManager.PlayerData.CFeeders(); // create new player item
									// set params of new item
									newItem.amount = 1;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Add(newItem);
								}
							}
						

					}


				}
				break;

			case Categories.Baits:
			case Categories.Lures:

				for (int i = 0; i < GameManager.Instance.gameBaits.Length; i++)
				{
					if (GameManager.Instance.gameBaits[i].id == itemID) // check if the item is the same as the item ID...
					{

					
						
						
						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Bait, itemID) == false)
								{
									GameManager.PlayerData.CBaits newItem =
										new GameManager.PlayerData.CBaits(); // create new player item
									// set params of new item
									newItem.amount = GameManager.Instance.gameBaits[
										GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, itemID)].amount;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									newItem.isNull = false;
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Add(newItem);
								}
							}
						

					}


				}
				break;

			case Categories.Weights:

				for (int i = 0; i < GameManager.Instance.gameWeights.Length; i++)
				{
					if (GameManager.Instance.gameWeights[i].id == itemID) // check if the item is the same as the item ID...
					{

						
						
						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{
								if (StackItem(GameManager.ItemType.Weight, itemID) == false)
								{
									GameManager.PlayerData.CWeights newItem =
										new GameManager.PlayerData.CWeights(); // create new player item
									// set params of new item
									newItem.amount = GameManager.Instance.gameWeights[
										GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Weight, itemID)].amount;
									newItem.ID = itemID;
									newItem.wear = 100;
									newItem.buyPrice = GetItemPrice(category, itemID);
									newItem.uniqueId = GameManager.GetUniqueNumber();
									Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Add(newItem);
								}
							}
						

					}


				}
				break;

			case Categories.Accesories:

				for (int i = 0; i < GameManager.Instance.gameAccesories.Length; i++)
				{
					if (GameManager.Instance.gameAccesories[i].id == itemID) // check if the item is the same as the item ID...
					{


						
						
						if (GameManager.Instance._playerData.AddSubPlayerCashValue(-(price * (float)amount)) == false)
						{
							return;
						}
						

							for (int j = 0; j < amount; j++)
							{

								GameManager.PlayerData.CAccesories newItem =
									new GameManager.PlayerData.CAccesories(); // create new player item
								// set params of new item
								newItem.amount = 1;
								newItem.ID = itemID;
								newItem.wear = 100;
								newItem.buyPrice = GetItemPrice(category, itemID);
								newItem.uniqueId = GameManager.GetUniqueNumber();
								Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Add(newItem);
							}

					}
				}

				break;

			
		}

		RefreshAllShopItemsButtons();
	}

	public void BuyAllFromBasket()
	{
		OnUIBuyGlobal?.Invoke();
		GameManager.PlayerData.CBasket d = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket;

		for (int i = 0; i < d.basketItems.Count; i++)
		{
			float priceTemp = 0;
			switch (d.basketItems[i].category)
			{
				case Categories.Homepage:

					switch (d.basketItems[i].sortname)
					{
						case "PACKAGES":
							for (int k = 0; k < GameManager.Instance.gamePackages.Length; k++)
							{
								if (GameManager.Instance.gamePackages[k].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
								{
									
								priceTemp = GameManager.Instance.gamePackages[k].GetPrice();

								if (GameManager.Instance._playerData
									.AddSubPlayerCashValue((-(priceTemp * (float)d.basketItems[i].amount))) == false)
								{
									return;
								}
									
									for (int j = 0; j < GameManager.Instance.gamePackages[k].itemsPackage.Length; j++)
									{
										BuyItem(CastItemTypeToShopCategory(GameManager.Instance.gamePackages[k].itemsPackage[j].itemType),
											GameManager.Instance.gamePackages[k].itemsPackage[j].itemId,
											GameManager.Instance.gamePackages[k].itemsPackage[j].itemAmount * d.basketItems[i].amount, 0);
									}


								}
							}

							break;
						case "SETS":
							for (int k = 0; k < GameManager.Instance.gameSets.Length; k++)
							{
								if (GameManager.Instance.gameSets[k].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
								{
									
									
									priceTemp = GameManager.Instance.gameSets[k].GetPrice();

									if (GameManager.Instance._playerData
										.AddSubPlayerCashValue(-(priceTemp * (float)d.basketItems[i].amount)) == false)
									{
										return;
									}

									
									for (int j = 0; j < GameManager.Instance.gameSets[k].itemsPackage.Length; j++)
									{
										BuyItem(CastItemTypeToShopCategory(GameManager.Instance.gameSets[k].itemsPackage[j].itemType),
											GameManager.Instance.gameSets[k].itemsPackage[j].itemId,
											GameManager.Instance.gameSets[k].itemsPackage[j].itemAmount * d.basketItems[i].amount, 0);


									}

								}
							}

							break;
					}

					break;

				case Categories.Rods:

					for (int i2 = 0; i2 < GameManager.Instance.gameRods.Length; i2++)
					{
						if (GameManager.Instance.gameRods[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{

						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameRods[i2].GetPrice());
						}
					}

					break;

				case Categories.Reels:
					for (int i2 = 0; i2 < GameManager.Instance.gameReels.Length; i2++)
					{
						if (GameManager.Instance.gameReels[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameReels[i2].GetPrice());
						}
					}

					break;

				case Categories.Lines:
					for (int i2 = 0; i2 < GameManager.Instance.gameLines.Length; i2++)
					{
						if (GameManager.Instance.gameLines[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameLines[i2].GetPrice());
						}
					}
					break;

				case Categories.Leaders:
					for (int i2 = 0; i2 < GameManager.Instance.gameLeaders.Length; i2++)
					{
						if (GameManager.Instance.gameLeaders[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameLeaders[i2].GetPrice());
						}
					}
					break;

				case Categories.Floats:

					for (int i2 = 0; i2 < GameManager.Instance.gameFloats.Length; i2++)
					{
						if (GameManager.Instance.gameFloats[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameFloats[i2].GetPrice());
						}
					}
					break;

				case Categories.Hooks:

					for (int i2 = 0; i2 < GameManager.Instance.gameHooks.Length; i2++)
					{
						if (GameManager.Instance.gameHooks[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameHooks[i2].GetPrice());
						}
					}
					break;

				case Categories.Feeders:

					for (int i2 = 0; i2 < GameManager.Instance.gameFeeders.Length; i2++)
					{
						if (GameManager.Instance.gameFeeders[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameFeeders[i2].GetPrice());
						}
					}
					break;

				case Categories.Baits:
				case Categories.Lures:

					for (int i2 = 0; i2 < GameManager.Instance.gameBaits.Length; i2++)
					{
						if (GameManager.Instance.gameBaits[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameBaits[i2].GetPrice());
						}
					}
					break;

				case Categories.Weights:

					for (int i2 = 0; i2 < GameManager.Instance.gameWeights.Length; i2++)
					{
						if (GameManager.Instance.gameWeights[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameWeights[i2].GetPrice());
						}
					}
					break;

				case Categories.Accesories:

					for (int i2 = 0; i2 < GameManager.Instance.gameAccesories.Length; i2++)
					{
						if (GameManager.Instance.gameAccesories[i2].id == d.basketItems[i].itemID) // check if the item is the same as the item ID...
						{
						BuyItem(d.basketItems[i].category, d.basketItems[i].itemID, d.basketItems[i].amount, GameManager.Instance.gameAccesories[i2].GetPrice());
						}
					}
					break;
			}
		}



		FindObjectOfType<MyBasketInfo>().RemoveAll();
		GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BUY_BASKET_DONE"), transform);

	}

	float GetItemPrice(ShopManager.Categories category, int itemID)
	{
		switch (category)
		{
			case Categories.Rods:

				for (int i = 0; i < GameManager.Instance.gameRods.Length; i++)
				{
					if (GameManager.Instance.gameRods[i].id == itemID) // check if the item is the same as the item ID...
					{return GameManager.Instance.gameRods[i].GetPrice(); }


				}

				break;

			case Categories.Reels:
				for (int i = 0; i < GameManager.Instance.gameReels.Length; i++)
				{
					if (GameManager.Instance.gameReels[i].id == itemID) // check if the item is the same as the item ID...
					{ return GameManager.Instance.gameReels[i].GetPrice(); }
				}
				break;

			case Categories.Lines:
				for (int i = 0; i < GameManager.Instance.gameLines.Length; i++)
				{
					if (GameManager.Instance.gameLines[i].id == itemID) // check if the item is the same as the item ID...
					{ return GameManager.Instance.gameLines[i].GetPrice(); }
				}
				break;

			case Categories.Leaders:
				for (int i = 0; i < GameManager.Instance.gameLeaders.Length; i++)
				{
					if (GameManager.Instance.gameLeaders[i].id == itemID) // check if the item is the same as the item ID...
					{ return GameManager.Instance.gameLeaders[i].GetPrice(); }
				}
				break;

			case Categories.Floats:

				for (int i = 0; i < GameManager.Instance.gameFloats.Length; i++)
				{
					if (GameManager.Instance.gameFloats[i].id == itemID) // check if the item is the same as the item ID...
					{ return GameManager.Instance.gameFloats[i].GetPrice(); }
				}
				break;

			case Categories.Hooks:

				for (int i = 0; i < GameManager.Instance.gameHooks.Length; i++)
				{
					if (GameManager.Instance.gameHooks[i].id == itemID) // check if the item is the same as the item ID...
					{return GameManager.Instance.gameHooks[i].GetPrice(); }
				}
				break;

			case Categories.Feeders:

				for (int i = 0; i < GameManager.Instance.gameFeeders.Length; i++)
				{
					if (GameManager.Instance.gameFeeders[i].id == itemID) // check if the item is the same as the item ID...
					{return GameManager.Instance.gameFeeders[i].GetPrice(); }
				}
				break;

			case Categories.Baits:
			case Categories.Lures:

				for (int i = 0; i < GameManager.Instance.gameBaits.Length; i++)
				{
					if (GameManager.Instance.gameBaits[i].id == itemID) // check if the item is the same as the item ID...
					{return GameManager.Instance.gameBaits[i].GetPrice(); }
				}
				break;

			case Categories.Weights:

				for (int i = 0; i < GameManager.Instance.gameWeights.Length; i++)
				{
					if (GameManager.Instance.gameWeights[i].id == itemID) // check if the item is the same as the item ID...
					{return GameManager.Instance.gameWeights[i].GetPrice(); }
				}
				break;

			case Categories.Accesories:

				for (int i = 0; i < GameManager.Instance.gameAccesories.Length; i++)
				{
					if (GameManager.Instance.gameAccesories[i].id == itemID) // check if the item is the same as the item ID...
					{return GameManager.Instance.gameAccesories[i].GetPrice(); }
				}
				break;
		}

		return 0;
	}
	#endregion
}
