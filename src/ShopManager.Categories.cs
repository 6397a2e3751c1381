/*
 * Lists the shop categories as a serializable enum nested in ShopManager, with Homepage first at
 * zero.
 */
using System;
using UnityEngine;

public partial class ShopManager : MonoBehaviour
{
	[Serializable]
	public enum Categories
	{
		Homepage,
		Rods,
		Reels,
		Lines,
		Floats,
		Leaders,
		Feeders,
		Hooks,
		Baits,
		Lures,
		Weights,
		Basket,
		Favorites,
		Accesories,
		Boats
	}
}
