/*
 * Opens shop items in a 3D viewer and reads their level requirements, working from the item arrays
 * on the GameManager singleton, which this partial class shares with the rest of ShopManager.
 * Show3Dmodel takes a shop category and an item id, searches the matching array for that id, and
 * passes the item's viewer prefab, this component's transform, its display name and its brand logo
 * to GameManager.ShowItemViewer. GetLevelReq instead takes an item type and an array index and
 * returns that entry's Level. When the shop object is destroyed, the canvas held by
 * FScriptsHandler is switched back on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;


public partial class ShopManager:MonoBehaviour
{
    /// <summary>
    /// Each case scans its whole array in order and calls ShowItemViewer for every entry whose id
    /// equals itemID. The loop does not stop at the first match, so two entries sharing an id would
    /// each open the viewer. If no entry matches, or the category has no case, nothing happens.
    /// </summary>
    public void Show3Dmodel(Categories category,int itemID)
    {
	    switch (category)
        {
            // The rod entry's name field supplies the title. Leaders, hooks, baits, weights and
            // accessories call GetName() instead, so a title change for one group may not carry
            // over to the others.
            case Categories.Rods:
                for (int i = 0; i < GameManager.Instance.gameRods.Length; i++)
                    if (GameManager.Instance.gameRods[i].id == itemID)
                        GameManager.Instance.ShowItemViewer(
                            GameManager.Instance.gameRods[i].Get3DModelViewPrefab(),
                            transform,
                            GameManager.Instance.gameRods[i].name,
                            GameManager.Instance.gameRods[i].GetLogoBrandImage());
             
            break;
            
        case Categories.Reels:
	        for (int i = 0; i < GameManager.Instance.gameReels.Length; i++)
		        if (GameManager.Instance.gameReels[i].id == itemID)
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameReels[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameReels[i].name,
				        GameManager.Instance.gameReels[i].GetLogoBrandImage());
	        
	        break;
	        
        case Categories.Lines:
	        for (int i = 0; i < GameManager.Instance.gameLines.Length; i++)
		        if (GameManager.Instance.gameLines[i].id == itemID)
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameLines[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameLines[i].name,
				        GameManager.Instance.gameLines[i].GetLogoBrandImage());
	        
	        break;
	        
        // Unlike the rod, reel, line, float and feeder cases, this case takes the title from
        // GetName() rather than the name field.
        case Categories.Leaders:
	        for (int i = 0; i < GameManager.Instance.gameLeaders.Length; i++)
		        if (GameManager.Instance.gameLeaders[i].id == itemID)
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameLeaders[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameLeaders[i].GetName(),
				        GameManager.Instance.gameLeaders[i].GetLogoBrandImage());
	        
	        break;
	        
        case Categories.Floats:
	        for (int i = 0; i < GameManager.Instance.gameFloats.Length; i++)
		        if (GameManager.Instance.gameFloats[i].id == itemID)
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameFloats[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameFloats[i].name,
				        GameManager.Instance.gameFloats[i].GetLogoBrandImage());
	        
	        break;
	        
        case Categories.Hooks:
            
	        for (int i = 0; i < GameManager.Instance.gameHooks.Length; i++)
		        if (GameManager.Instance.gameHooks[i].id == itemID)
			        
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameHooks[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameHooks[i].GetName(),
				        GameManager.Instance.gameHooks[i].GetLogoBrandImage());
	        
	        break;
	        
        case Categories.Feeders:
	        for (int i = 0; i < GameManager.Instance.gameFeeders.Length; i++)
		        if (GameManager.Instance.gameFeeders[i].id == itemID)
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameFeeders[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameFeeders[i].name,
				        GameManager.Instance.gameFeeders[i].GetLogoBrandImage());
	        
	        break;
	        
        // Lures have no array of their own here. A lure id is looked up in gameBaits, so for
        // example Show3Dmodel(Categories.Lures, 7) opens whichever bait has id 7.
        case Categories.Lures:
        case Categories.Baits:
	        for (int i = 0; i < GameManager.Instance.gameBaits.Length; i++)
		        if (GameManager.Instance.gameBaits[i].id == itemID)
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameBaits[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameBaits[i].GetName(),
				        GameManager.Instance.gameBaits[i].GetLogoBrandImage());
	        
	        break;
	        
        case Categories.Weights:
	        for (int i = 0; i < GameManager.Instance.gameWeights.Length; i++)
		        if (GameManager.Instance.gameWeights[i].id == itemID)
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameWeights[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameWeights[i].GetName(),
				        GameManager.Instance.gameWeights[i].GetLogoBrandImage());
	        
	        break;
	        
        // Accessories also take their title from GetName().
        case Categories.Accesories:
	        for (int i = 0; i < GameManager.Instance.gameAccesories.Length; i++)
		        if (GameManager.Instance.gameAccesories[i].id == itemID)
			        GameManager.Instance.ShowItemViewer(
				        GameManager.Instance.gameAccesories[i].Get3DModelViewPrefab(),
				        transform,
				        GameManager.Instance.gameAccesories[i].GetName(),
				        GameManager.Instance.gameAccesories[i].GetLogoBrandImage());
	        
	        break;
        }
    }
    
    #region FILTER PART

        #region Sort
        private string currentSort = "ALL";
        
        #endregion

    #endregion
    
    #region Ordering
    /// <summary>
    /// gameIndex is a position in the array, not an item id as in Show3Dmodel. For example,
    /// GetLevelReq(ItemType.Rod, 2) returns gameRods[2].Level. Apart from the -1 check, the index
    /// is not range-checked, so any other value outside the array throws IndexOutOfRangeException.
    /// </summary>
    public int GetLevelReq(GameManager.ItemType itemtype,int gameIndex)
    {
        // The starting value of 1 is what comes back for an item type that has no case in the
        // switch.
        int req = 1;
        if(gameIndex==-1) return 1; //rod,reel..not selected
        switch (itemtype)
            {
                case GameManager.ItemType.Rod:
                    req=GameManager.Instance.gameRods[gameIndex].Level;
                    break;
                case GameManager.ItemType.Reel:
                    req=GameManager.Instance.gameReels[gameIndex].Level;
                    break;
                case GameManager.ItemType.Line:
                    req=GameManager.Instance.gameLines[gameIndex].Level;
                    break;
                case GameManager.ItemType.Float:
                    req=GameManager.Instance.gameFloats[gameIndex].Level;
                    break;
                case GameManager.ItemType.Feeder:
                    req=GameManager.Instance.gameFeeders[gameIndex].Level;
                    break;
                // Groundbaits are covered here, but Show3Dmodel has no groundbait case, so their
                // level can be read while no 3D view is offered for them.
                case GameManager.ItemType.Groundbaits:
                    req=GameManager.Instance.gameGroundbaits[gameIndex].Level;
                    break;
                case GameManager.ItemType.Hook:
                    req=GameManager.Instance.gameHooks[gameIndex].Level;
                    break;
                case GameManager.ItemType.Leader:
                    req=GameManager.Instance.gameLeaders[gameIndex].Level;
                    break;
                case GameManager.ItemType.Bait:
                    req=GameManager.Instance.gameBaits[gameIndex].Level;
                    break;
                case GameManager.ItemType.Weight:
                    req=GameManager.Instance.gameWeights[gameIndex].Level;
                    break;
                case GameManager.ItemType.Accesories:
                    req=GameManager.Instance.gameAccesories[gameIndex].Level;
                    break;
            }
        return req;
    }
    
    #endregion

    /// <summary>
    /// Unity calls this when the shop object is destroyed. It turns the FScriptsHandler canvas's
    /// GameObject back on, and the null check skips that step when no FScriptsHandler instance
    /// exists.
    /// </summary>
    private void OnDestroy()
    {
        if (FScriptsHandler.Instance != null)
        {
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(true);
            
        }
    }
}
