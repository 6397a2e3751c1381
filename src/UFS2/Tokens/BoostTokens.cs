/*
 * Defines a serializable boost token record (XP or cash, with a duration and an amount) and static
 * lookups over the current player's saved token list. The lookups return the list's own token
 * objects, so changing a result's amount changes the saved player data.
 */
using System.Collections.Generic;
using UnityEngine;


namespace UFS2.Tokens
{
    [System.Serializable]
    public class BoostToken
    {
        public enum tokenType
        {
            TokenXP,
            TokenCash
        }

        public tokenType type;
        public int durationTime;
        public int amount;

        /// <summary>
        /// Amount changes are not clamped; SubAmount can take the amount below zero.
        /// </summary>
        public void AddAmount(int value)
        {
            amount += value;
        }

        public void SubAmount(int value)
        {
            amount -= value;
        }

        public void SetAmount(int value)
        {
            amount = value;
        }
        
        public void ResetAmount()
        {
            amount = 0;
        }
    }

    public class BoostTokens : MonoBehaviour
    {
        /// <summary>
        /// Returns the first token that matches both duration and type, or null if none does; later
        /// tokens that also match are never reached.
        /// </summary>
        public static BoostToken GetBoostToken(int duration, BoostToken.tokenType type)
        {
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBoostTokens.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBoostTokens[i].durationTime ==
                    duration &&
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBoostTokens[i].type == type)
                {
                    return Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBoostTokens[i];
                }
            }

            return null;
        }
        public static List<BoostToken> GetBoostTokens(BoostToken.tokenType type)
        {
            // Always returns a new list, empty when nothing matches; its elements are shared with
            // the player data.
            List<BoostToken> boostTokens = new List<BoostToken>();
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBoostTokens.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBoostTokens[i].type == type)
                {
                    boostTokens.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBoostTokens[i]);
                }
            }

            return boostTokens;
        }
    }
}
