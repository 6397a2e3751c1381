/*
 * Copies the item, fish, quest, package, DLC and set tables filled in the Inspector on this
 * component into the GameManager singleton when Start runs. GameManager.Instance must already
 * exist by then. Most tables overwrite the singleton's values unconditionally. Packages, DLC and
 * sets are copied only when their arrays are non-empty, so an empty array here leaves the
 * singleton's existing values in place.
 */
using System.Linq;
using UnityEngine;

//this class takes all items from each list and makes them visible to the game Manager
public class GameManagerHelper : MonoBehaviour
{
    [Tooltip("Wrzucamy wszystkie przedmioty wystepujace w grze")]
    public GameManager.GameRods[] gameRods;
    public GameManager.GameReels[] gameReels;
    public GameManager.GameLines[] gameLines;
    public GameManager.GameLeaders[] gameLeaders;
    public GameManager.GameBaits[] gameBaits;
    public GameManager.GameHooks[] gameHooks;
    public GameManager.GameFloats[] gameFloats;
    public GameManager.GameFeeders[] gameFeeders;
    public GameManager.GameWeights[] gameWeights;
    public GameManager.GameAccesories[] gameAccesories;
    public GameManager.GameGroundbait[] gameGroundbaits;
    public GameManager.GameFish[] gameFish;

    public GameManager.GamePackages[] gamePackages;

    public GameManager.GameDLC[] gameDLC;

    /// <summary>
    /// This uses the same element type as gamePackages, but it is copied into the separate gameSets
    /// table.
    /// </summary>
    public GameManager.GamePackages[] gameSets;

    public GameManager.GameQuest[] gameQuest;


    
    void Start()
    {
        // Each assignment replaces the singleton's table with this array, including an empty one.
        GameManager.Instance.gameRods = gameRods;
        GameManager.Instance.gameReels = gameReels;
        GameManager.Instance.gameLines = gameLines;
        GameManager.Instance.gameBaits = gameBaits;
        GameManager.Instance.gameFish = gameFish;
        GameManager.Instance.gameLeaders = gameLeaders;
        GameManager.Instance.gameHooks = gameHooks;
        GameManager.Instance.gameFloats = gameFloats;
        GameManager.Instance.gameFeeders = gameFeeders;
        GameManager.Instance.gameWeights = gameWeights;
        GameManager.Instance.gameAccesories = gameAccesories;
        GameManager.Instance.gameGroundbaits = gameGroundbaits;
        // The gameQuest field here feeds the singleton's gameQuests field.
        GameManager.Instance.gameQuests = gameQuest;
        
        if (gamePackages.Length > 0)
            GameManager.Instance.gamePackages = gamePackages;

        if (gameDLC.Length > 0)
            GameManager.Instance.gameDLC = gameDLC;
        
        if(gameSets.Length > 0)
            GameManager.Instance.gameSets = gameSets;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
