/*
 * Lists the scene kinds, skill identifiers and target platforms used by the game manager. Each
 * enum's underlying values start at 0 and follow declaration order, so inserting or reordering
 * members changes the number each name maps to.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using Firesplash.UnityAssets.SocketIO;

public partial class GameManager : MonoBehaviour
{

    public enum SceneLoadedType
    {
        Main,
        FreeFishing,
        Tournament
    }

    public enum Skills
    {
        cash_boost_5p,
        dealer_5p,
        merchant_5p,
        scrooge,
        iron_bait,
        merchant_10p,
        cash_boost_10p,
        dealer_10p,
        free_repair,
        rentier,
        attractive_player_5p,
        breeder_5p,
        exp_boost_5p,
        lure_master_5p,
        strongman_5p,
        Eagle_eye,
        eagle_sens,
        attractive_player_10p,
        strongman_10p,
        breeder_10p,
        exp_boost_10p,
        lure_master_10p,
    }

    public enum ePlatform
    {
        Steam,
        XBox,
        PS4
    }
}
