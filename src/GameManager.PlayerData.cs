/*
 * Runs the current player's daily, weekly and monthly quests, levelling, map licences, boost
 * timers and a daily rentier reward, reading and writing mostly through
 * SaveDataManager.Instance.GetCurrentPlayerData(). The three timer methods compare ServerManager's
 * serverTime with a saved deadline. Once that deadline has passed or was never set, they store the
 * next local-midnight deadline and redraw three quests via RandomQuestMission, which takes them
 * from the shared pool tempQuests. AddFishToQuest then advances progress on each catch, the
 * GetReward methods pay out and remove quests, and the text helpers turn the seconds left into
 * localized countdown strings. CheckLevel converts surplus exp into levels, boost tokens, skill
 * points and Steam achievements, calling itself until the exp is below the bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UFS2.Tokens;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    #region PlayerData

    public partial class PlayerData
    {
        #region QUESTS

        /// <summary>
        /// Pays out a weekly quest by its uid. The reward of the matching entry's gameQuest goes to
        /// the player's cash through AddSubPlayerCashValue, the entry is removed from
        /// PlayerWeeklyQuest and CompletedWeeklyQuests grows by one. An unknown uid changes
        /// nothing. Nothing here reads curentObjectiveProgress, so the caller decides when a quest
        /// counts as done.
        /// </summary>
        public void GetRewardFromWeeklyQuest(int uid)
        {
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].uid == uid)
                {
                    var quest = SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest;
                    GameManager.Instance._playerData.AddSubPlayerCashValue(quest.reward);
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.RemoveAt(i);
                    SaveDataManager.Instance.GetCurrentPlayerData().CompletedWeeklyQuests += 1;
                }
            }
        }

        /// <summary>
        /// Monthly counterpart of GetRewardFromWeeklyQuest: the same steps run on
        /// PlayerMonthlyQuest and CompletedMonthlyQuests, and an unknown uid is likewise ignored.
        /// </summary>
        public void GetRewardFromMonthlyQuest(int uid)
        {
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].uid == uid)
                {
                    var quest = SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest;
                    GameManager.Instance._playerData.AddSubPlayerCashValue(quest.reward);
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.RemoveAt(i);
                    SaveDataManager.Instance.GetCurrentPlayerData().CompletedMonthlyQuests += 1;
                }
            }
        }

        /// <summary>
        /// Reports whether today's quest list holds an Epic or Legendary quest, and RandomQuests
        /// places at most one of these per draw. The weekly and monthly lists are not looked at.
        /// </summary>
        public bool CheckIsSpecialQuests()
        {
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.type == GameQuest.Type.Epic
                    || SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.type ==
                    GameQuest.Type.Legendary)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the daily list with three fresh quests, resets the number of allowed quest
        /// changes and refreshes the quest UI. The old list is cleared first, so any progress on it
        /// is dropped. QuestTimer calls this after it has stored the next deadline.
        /// </summary>
        public void RandomQuests()
        {
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest.Clear();
            bool specialQuest = false;
            int amountOfQuests = 3;
            for (int i = 0; i < amountOfQuests; i++)
            {
                // Random.Range with ints excludes the upper bound, so the roll is 0 to 99 and each
                // value is one percent. Rolls 0–4 give a Legendary quest, 5–14 an Epic one and
                // 15–99 a Common one. Only the first special roll counts: after it, specialQuest
                // sends later rolls under 15 to the Common branch as well. For example, rolls of
                // 3, 8 and 40 give Legendary, Common and Common.
                int tempRandom = UnityEngine.Random.Range(0, 100);
                if (tempRandom < 15 && !specialQuest)
                {
                    if (tempRandom < 5)
                    {
                        var tempQ = RandomQuestMission(GameQuest.Type.Legendary);
                        CQuest pQuest = new CQuest();
                        pQuest.gameQuest = tempQ;
                        pQuest.uid = GetUniqueNumber();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest.Add(pQuest);
                    }
                    else
                    {
                        var tempQ = RandomQuestMission(GameQuest.Type.Epic);
                        CQuest pQuest = new CQuest();
                        pQuest.gameQuest = tempQ;
                        pQuest.uid = GetUniqueNumber();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest.Add(pQuest);
                    }

                    specialQuest = true;
                }
                else
                {
                    var tempQ = RandomQuestMission(GameQuest.Type.Common);
                    CQuest pQuest = new CQuest();
                    pQuest.gameQuest = tempQ;
                    pQuest.uid = GetUniqueNumber();
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest.Add(pQuest);
                }
            }

            // The scrooge skill allows two quest swaps for the new list, otherwise one.
            // CheckisChangeQuest reads this count.
            if (SaveDataManager.Instance.HasCurrentPlayerSkill(GameManager.Skills.scrooge))
                SaveDataManager.Instance.GetCurrentPlayerData().AmountOfQuestChangesAvailable = 2;
            else
                SaveDataManager.Instance.GetCurrentPlayerData().AmountOfQuestChangesAvailable = 1;

            // The quest panel is redrawn only while its GameObject is active. The PlayerHeader
            // quest-complete marker is switched off only when a QuestManager exists at all.
            var questManager = QuestManager.Instance;
            if (questManager != null)
            {
                if (questManager.gameObject.activeSelf)
                    questManager.ShowQuests();
                var playerHeader = FindObjectOfType<PlayerHeader>();
                if (playerHeader != null)
                    playerHeader.QuestCompleteImage.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the weekly list with three Weekly quests from the shared pool. Unlike
        /// RandomQuests, it neither resets the change count nor touches the header marker.
        /// </summary>
        public void RandomWeeklyQuests()
        {
            // Clearing first drops every current weekly quest together with its progress before
            // the new ones are drawn.
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Clear();

            int amountOfQuests = 3;
            for (int i = 0; i < amountOfQuests; i++)
            {
                var tempQ = RandomQuestMission(GameQuest.Type.Weekly);

                CQuest pQuest = new CQuest();
                pQuest.gameQuest = tempQ;
                pQuest.uid = GetUniqueNumber();
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Add(pQuest);
            }

            if (QuestManager.Instance != null)
            {
                if (QuestManager.Instance.gameObject.activeSelf)
                    QuestManager.Instance.ShowQuests();
            }
        }

        /// <summary>
        /// Monthly counterpart of RandomWeeklyQuests, drawing three Monthly quests into
        /// PlayerMonthlyQuest after clearing it.
        /// </summary>
        public void RandomMonthlyQuests()
        {
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Clear();
            int amountOfQuests = 3;
            for (int i = 0; i < amountOfQuests; i++)
            {
                var tempQ = RandomQuestMission(GameQuest.Type.Monthly);

                CQuest pQuest = new CQuest();
                pQuest.gameQuest = tempQ;
                pQuest.uid = GetUniqueNumber();
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Add(pQuest);
            }

            var questManager = QuestManager.Instance;
            if (questManager != null)
            {
                if (questManager.gameObject.activeSelf)
                    questManager.ShowQuests();
            }
        }

        /// <summary>
        /// Picks one random quest of the given type from the shared pool tempQuests and removes it
        /// from that pool. Successive draws therefore return different quests until the pool runs
        /// empty and is refilled from instance.gameQuests. A candidate must match the type, differ
        /// from withoutQuest, be enabled and have a levelAvailable at or below the player's level.
        /// </summary>
        private GameQuest RandomQuestMission(GameQuest.Type type, GameQuest withoutQuest = null)
        {
            var gameQuests =
                new List<GameQuest>();

            // A refill happens only when the pool is fully empty. A pool that still holds quests
            // of other types is not refilled, even if it holds none of the wanted type.
            if (tempQuests.Count == 0)
                tempQuests.AddRange(instance.gameQuests);


            for (int i = 0; i < tempQuests.Count; i++)
            {
                if (tempQuests[i].type == type && tempQuests[i] != withoutQuest && tempQuests[i].isEnabled &&
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel >= tempQuests[i].levelAvailable)
                {
                    gameQuests.Add(tempQuests[i]);
                }
            }


            // If no candidate is found, Range(0, 0) returns 0 and reading gameQuests[0] throws.
            // The pool therefore has to hold at least one enabled quest of each requested type
            // open at the player's level.
            int tempReandom = UnityEngine.Random.Range(0, gameQuests.Count);
            var gq = gameQuests[tempReandom];
            // The removal compares by reference and takes out the one picked entry. QuestTimer
            // clears the pool before a daily draw, so each new day draws from a pool refilled with
            // the full list.
            tempQuests.Remove(gq);

            return gq;
        }

        /// <summary>
        /// Tells whether the given GameQuest object is already among today's quests, comparing by
        /// reference. The next two helpers do the same for the weekly and monthly lists.
        /// </summary>
        private bool CheckPlayerQuest(GameQuest quest)
        {
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest == quest)
                {
                    return true;
                }
            }

            return false;
        }

        private bool CheckPlayerWeeklyQuest(GameQuest quest)
        {
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest == quest)
                {
                    return true;
                }
            }

            return false;
        }

        private bool CheckMonthlyPlayerQuest(GameQuest quest)
        {
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest == quest)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true whenever the stored change count is not zero, negative values included.
        /// </summary>
        public bool CheckisChangeQuest()
        {
            if (SaveDataManager.Instance.GetCurrentPlayerData().AmountOfQuestChangesAvailable != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion


        #region Add Fish To Quest

        /// <summary>
        /// Records one caught fish against each of the three quest lists. Every case follows the
        /// same cap rule: while progress is below objectiveValue it advances, otherwise it is set
        /// to objectiveValue. The check comes before the change, so one catch can carry progress
        /// past the objective, and the next catch sets it back to the objective. Daily quests
        /// advance at once, while weekly and monthly quests advance only once isShowed is set.
        /// </summary>
        public void AddFishToQuest(FishSpecies species, float weight)
        {
            //dzienne
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
            {
                CQuest pQuest = SaveDataManager.Instance.GetCurrentPlayerData().PlayerQuest[i];

                switch (pQuest.gameQuest.questObjectiveType)
                {
                    case GameQuest.QuestObjectiveType.Catch_fish:
                        // Fish count: progress goes up by one per catch whatever the species or
                        // weight, so an objective of 5 is met after five calls.
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            pQuest.curentObjectiveProgress++;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            // Single-fish weight: progress is replaced by this catch's weight
                            // instead of being added to. For example, with an objective of 4,
                            // catches of 3 and then 2 leave progress at 2. A catch of 6 then sets
                            // it to 6, and any catch after that sets it to 4.
                            pQuest.curentObjectiveProgress = weight;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            // Total weight adds up the catches. For example, with an objective of
                            // 10, progress of 8 plus a fish of 5 gives 13, and the next catch sets
                            // it to 10.
                            pQuest.curentObjectiveProgress += weight;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_by_species:
                        // Species quests also add up weight, but only for catches whose species
                        // equals objectivefishSpecies. Catches of other species leave progress
                        // untouched, even when it is over the target.
                        if (pQuest.gameQuest.objectivefishSpecies == species)
                        {
                            if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                            {
                                pQuest.curentObjectiveProgress += weight;
                            }
                            else
                            {
                                pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                            }
                        }

                        break;
                }
            }

            //tygodniowe
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
            {
                CQuest pQuest = SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i];

                switch (pQuest.gameQuest.questObjectiveType)
                {
                    case GameQuest.QuestObjectiveType.Catch_fish:
                        // Weekly entries whose isShowed is false are skipped for this objective.
                        // The same guard repeats in every weekly and monthly case below.
                        if (!pQuest.isShowed)
                            break;
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            pQuest.curentObjectiveProgress++;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                        if (!pQuest.isShowed)
                            break;
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            pQuest.curentObjectiveProgress = weight;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                        if (!pQuest.isShowed)
                            break;
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            pQuest.curentObjectiveProgress += weight;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_by_species:
                        if (pQuest.isShowed)
                            if (pQuest.gameQuest.objectivefishSpecies == species)
                            {
                                if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                                {
                                    pQuest.curentObjectiveProgress += weight;
                                }
                                else
                                {
                                    pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                                }
                            }

                        break;
                }
            }

            //miesieczne
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
            {
                CQuest pQuest = SaveDataManager.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i];

                switch (pQuest.gameQuest.questObjectiveType)
                {
                    case GameQuest.QuestObjectiveType.Catch_fish:
                        if (!pQuest.isShowed)
                            break;
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            pQuest.curentObjectiveProgress++;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                        if (!pQuest.isShowed)
                            break;
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            pQuest.curentObjectiveProgress = weight;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                        if (!pQuest.isShowed)
                            break;
                        if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                        {
                            pQuest.curentObjectiveProgress += weight;
                        }
                        else
                        {
                            pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                        }

                        break;
                    case GameQuest.QuestObjectiveType.Catch_fish_by_species:
                        if (pQuest.isShowed)
                            if (pQuest.gameQuest.objectivefishSpecies == species)
                            {
                                if (pQuest.gameQuest.objectiveValue > pQuest.curentObjectiveProgress)
                                {
                                    pQuest.curentObjectiveProgress += weight;
                                }
                                else
                                {
                                    pQuest.curentObjectiveProgress = pQuest.gameQuest.objectiveValue;
                                }
                            }

                        break;
                }
            }

            // Logs the species and weight on every call as a warning, whatever the quests did with
            // the catch.
            Debug.LogWarning(species.ToString() + " waga: " + weight.ToString());
        }

        #endregion

        #region Timer

        #region Helpers

        /// <summary>
        /// Reads the value as seconds after 1970-01-01 UTC and returns it in UTC, so a span of
        /// seconds keeps its hours whatever the machine's time zone.
        /// </summary>
        public DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            // A negative span lands before 1970. The countdown helpers would then read -10 seconds
            // as a date at 23:59:50 and show 23, 59 and 50.
            dateTime = dateTime.AddSeconds(unixTimeStamp);
            return dateTime;
        }

        /// <summary>
        /// Redraws the daily quests when serverTime has passed the saved deadline, or when no
        /// deadline was ever stored (0). The method does nothing when there is no ServerManager or
        /// while currentPlayerProfileIndex is -1.
        /// </summary>
        public void QuestTimer()
        {
            if (ServerManager.Instance == null)
                return;

            if (currentPlayerProfileIndex == -1)
                return;

            long savedTimer = SaveDataManager.Instance.GetCurrentPlayerData().TimerQuest;

            long currentTime = ServerManager.Instance.serverTime;

            if (currentTime > savedTimer || SaveDataManager.Instance.GetCurrentPlayerData().TimerQuest == 0)
            {
                // The next deadline is the coming local midnight. DateTime.Now is local, .Date
                // keeps that kind, and the DateTimeOffset conversion applies the local offset, so
                // ToUnixTimeSeconds gives that midnight in UTC seconds. Later calls compare this
                // value with serverTime.
                DateTimeOffset dto = System.DateTime.Now.AddDays(1).Date;
                SaveDataManager.Instance.GetCurrentPlayerData().TimerQuest = dto.ToUnixTimeSeconds();
                // The deadline is written before RandomQuests runs. Clearing tempQuests here makes
                // RandomQuestMission refill the pool from the full quest list for the new day.
                tempQuests.Clear();
                RandomQuests();
                // The log shows the previous deadline after the word tomorrow, not the one just
                // stored.
                Debug.Log("Quest Random current" + currentTime + " tomorrow " + savedTimer);
            }
        }

        /// <summary>
        /// Weekly counterpart of QuestTimer, with the same guards and the same rule of redrawing on
        /// a passed or zero deadline.
        /// </summary>
        public void WeeklyQuestTimer()
        {
            if (currentPlayerProfileIndex == -1)
                return;
            
            if (ServerManager.Instance == null)
                return;
            long savedTimer = SaveDataManager.Instance.GetCurrentPlayerData().WeeklyTimerQuest;

            long currentTime = ServerManager.Instance.serverTime;

            if (currentTime > savedTimer || SaveDataManager.Instance.GetCurrentPlayerData().WeeklyTimerQuest == 0)
            {
                // The deadline is set seven days ahead at local midnight. A call on a Wednesday
                // afternoon, for example, sets it to the midnight that starts the following
                // Wednesday. The pool is not cleared here, so weekly draws use whatever tempQuests
                // still holds.
                DateTimeOffset dto = System.DateTime.Now.AddDays(7).Date;
                SaveDataManager.Instance.GetCurrentPlayerData().WeeklyTimerQuest = dto.ToUnixTimeSeconds();
                RandomWeeklyQuests();
            }
        }

        /// <summary>
        /// Monthly counterpart of QuestTimer, with the same guards and redraw rule.
        /// </summary>
        public void MonthlyQuestTimer()
        {
            if (ServerManager.Instance == null)
                return;
            
            if (currentPlayerProfileIndex == -1)
                return;
            long savedTimer = SaveDataManager.Instance.GetCurrentPlayerData().MonthlyTimerQuest;

            long currentTime = ServerManager.Instance.serverTime;

            if (currentTime > savedTimer || SaveDataManager.Instance.GetCurrentPlayerData().MonthlyTimerQuest == 0)
            {
                // AddMonths keeps the day of the month and clamps it to the month's last day. A
                // call on the 31st before a 30-day month, for example, gives the midnight that
                // starts the 30th.
                DateTimeOffset dto = System.DateTime.Now.AddMonths(1).Date;
                SaveDataManager.Instance.GetCurrentPlayerData().MonthlyTimerQuest = dto.ToUnixTimeSeconds();
                RandomMonthlyQuests();
            }
        }

        #endregion

        #region Texte

        private string GetMonthlyMidnightDay()
        {
            // The seconds left until the monthly deadline are converted the same way, and the
            // whole days counted from the epoch are shown, always written with two digits.
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().MonthlyTimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);

            int dayTemp = x.DayOfYear - 1;
            return dayTemp.ToString("00");
        }

        /// <summary>
        /// Weekly days remaining, read in the same way as the monthly value.
        /// </summary>
        private string GetWeeklyMidnightDay()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().WeeklyTimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);

            int dayTemp = x.DayOfYear - 1;
            return dayTemp.ToString("00");
        }
        
        /// <summary>
        /// Gives the hours left until the daily deadline. The seconds left become a UTC date after
        /// the epoch, and that date's Hour field is the hour part of the span. For example, 90061
        /// seconds left is 1 day, 1 hour, 1 minute and 1 second, which gives 01 here. The daily
        /// text has no day field, so whole days are not shown.
        /// </summary>
        private string GetMidnightHour()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().TimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);

            int hourTemp = x.Hour;
            return hourTemp.ToString("00");
        }

        private string GetWeeklyMidnightHour()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().WeeklyTimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);

            // Formatting a double with 00 pads it the same way as an int, so 7 becomes 07.
            double hourTemp = x.Hour;
            return hourTemp.ToString("00");
        }

        private string GetMonthlyMidnightHour()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().MonthlyTimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);

            double hourTemp = x.Hour;
            return hourTemp.ToString("00");
        }

        private string GetMonthlyMidnightMinutes()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().MonthlyTimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);


            double minutesTemp = x.Minute;
            return minutesTemp.ToString("00");
        }

        private string GetMidnightMinutes()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().TimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);


            double minutesTemp = x.Minute;
            return minutesTemp.ToString("00");
        }

        private string GetWeeklyMidnightMinutes()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().WeeklyTimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);


            double minutesTemp = x.Minute;
            return minutesTemp.ToString("00");
        }

        /// <summary>
        /// Seconds part of the daily countdown. With 3725 seconds left the date reads 01:02:05,
        /// which gives 05.
        /// </summary>
        private string GetMidnightSeconds()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().TimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = (questTimerTemp - questTimerCurrentTemp);


            var x = UnixTimeStampToDateTime(resultTimer);


            double secondsTemp = x.Second;
            return secondsTemp.ToString("00");
        }

        private string GetWeeklyMidnightSeconds()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().WeeklyTimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);

            double secondsTemp = x.Second;
            return secondsTemp.ToString("00");
        }

        private string GetMonthlyMidnightSeconds()
        {
            var questTimerTemp = SaveDataManager.Instance.GetCurrentPlayerData().MonthlyTimerQuest;
            var questTimerCurrentTemp = ServerManager.Instance.serverTime;
            var resultTimer = questTimerTemp - questTimerCurrentTemp;
            var x = UnixTimeStampToDateTime(resultTimer);

            double secondsTemp = x.Second;
            return secondsTemp.ToString("00");
        }

        /// <summary>
        /// Joins the daily hour, minute and second parts with unit words from LanguageManager. Each
        /// part reads serverTime in its own call.
        /// </summary>
        public string GetMidnightTime()
        {
            return GetMidnightHour() + " " + LanguageManager.Instance.GetText("HOURS") + " " + GetMidnightMinutes() +
                   " " + LanguageManager.Instance.GetText("MINUTES") + " " + GetMidnightSeconds() + " " +
                   LanguageManager.Instance.GetText("SECONDS");
        }

        /// <summary>
        /// Weekly countdown text, which starts with a days field and then gives hours, minutes and
        /// seconds with localized unit words.
        /// </summary>
        public string GetWeeklyMidnightTime()
        {
            return GetWeeklyMidnightDay() + " " + LanguageManager.Instance.GetText("DAYS") + " " +
                   GetWeeklyMidnightHour() + " " + LanguageManager.Instance.GetText("HOURS") + " " +
                   GetWeeklyMidnightMinutes() + " " + LanguageManager.Instance.GetText("MINUTES") + " " +
                   GetWeeklyMidnightSeconds() + " " + LanguageManager.Instance.GetText("SECONDS");
        }
        
        /// <summary>
        /// Monthly countdown text, in the same layout as the weekly one.
        /// </summary>
        public string GetMonthlyMidnightTime()
        {
            return GetMonthlyMidnightDay() + " " + LanguageManager.Instance.GetText("DAYS") + " " +
                   GetMonthlyMidnightHour() + " " + LanguageManager.Instance.GetText("HOURS") + " " +
                   GetMonthlyMidnightMinutes() + " " + LanguageManager.Instance.GetText("MINUTES") + " " +
                   GetMonthlyMidnightSeconds() + " " + LanguageManager.Instance.GetText("SECONDS");
        }

        #endregion

        #endregion

        #region Rentier Skill

        /// <summary>
        /// Once per deadline, shows a player who has the rentier skill a random entry of
        /// rentierRewards in a pop-up. Apart from the pop-up, this method changes only
        /// LastRentierRewardTime. Sandbox play returns before any timer is read, and a player
        /// without the skill never moves the timer. The next deadline follows the same
        /// next-local-midnight rule as QuestTimer.
        /// </summary>
        public void RentierReward()
        {
            if (SaveDataManager.Instance.IsCurrentlySandbox())
                return;

            long savedTimer = SaveDataManager.Instance.GetCurrentPlayerData().LastRentierRewardTime;
            long currentTime = ServerManager.Instance.serverTime;

            if (SaveDataManager.Instance.HasCurrentPlayerSkill(GameManager.Skills.rentier))
            {
                if (currentTime > savedTimer ||
                    SaveDataManager.Instance.GetCurrentPlayerData().LastRentierRewardTime == 0)
                {
                    DateTimeOffset dto = System.DateTime.Now.AddDays(1).Date;
                    SaveDataManager.Instance.GetCurrentPlayerData().LastRentierRewardTime = dto.ToUnixTimeSeconds();

                    // Range over ints excludes the array length, so every entry is a valid pick.
                    // An empty array gives index 0, and the read throws.
                    int rndReward = UnityEngine.Random.Range(0, GameManager.instance.rentierRewards.Length);

                    float moneyReward = GameManager.instance.rentierRewards[rndReward].cash;
                    float expReward = GameManager.instance.rentierRewards[rndReward].exp;
                    int questPointReward = GameManager.instance.rentierRewards[rndReward].questPoint;

                    // The pop-up is parented to the first MainGameScene found. Its id holds the
                    // chosen index into rentierRewards.
                    RentierItem pup = Instantiate(GameManager.instance.rentierRewardPopUp,
                        FindObjectOfType<MainGameScene>().gameObject.transform).GetComponent<RentierItem>();
                    pup.moneyText.text = "$" + moneyReward.ToString("F0");
                    pup.expText.text = expReward.ToString("F0");
                    pup.questPointText.text = questPointReward.ToString();
                    pup.id = rndReward;

                    // Rows for rewards of zero or less are hidden through DisableParentItem, so an
                    // entry that gives only cash shows a single line.
                    if (moneyReward <= 0)
                    {
                        pup.DisableParentItem(pup.moneyText.gameObject);
                    }

                    if (expReward <= 0)
                    {
                        pup.DisableParentItem(pup.expText.gameObject);
                    }

                    if (questPointReward <= 0)
                    {
                        pup.DisableParentItem(pup.questPointText.gameObject);
                    }
                }
            }
        }

        #endregion

        #region Level System
        /// <summary>
        /// Turns surplus experience into levels. Each pass raises the level by one, grants tokens,
        /// may add a skill point, carries the excess over and raises the bar by 26 percent. It then
        /// calls itself while the carried exp still fills the new bar. For example, exp of 1300 and
        /// a max of 1000 leave exp at 300 and the max at 1260, with one level gained and no
        /// recursion.
        /// </summary>
        public void CheckLevel()
        {
            if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerExp >=
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerMaxExp)
            {
                float expLeft = SaveDataManager.Instance.GetCurrentPlayerData().PlayerExp -
                                SaveDataManager.Instance.GetCurrentPlayerData().PlayerMaxExp;
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel += 1;
                
                // Each level gained adds one to the token returned by GetBoostToken for 10 and
                // TokenXP, and one to the token for 10 and TokenCash.
                UFS2.Tokens.BoostTokens.GetBoostToken(10, UFS2.Tokens.BoostToken.tokenType.TokenXP).AddAmount(1);
                UFS2.Tokens.BoostTokens.GetBoostToken(10, UFS2.Tokens.BoostToken.tokenType.TokenCash).AddAmount(1);
                // Skill points come on even levels below 41, that is levels 2, 4 and so on up to
                // 40, which is twenty points in all.
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel % 2 == 0 &&
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel < 41)
                {
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerSkillsPoint += 1;
                }

                SaveDataManager.Instance.GetCurrentPlayerData().PlayerExp = System.Convert.ToSingle(expLeft);
                // The bar is multiplied first, and both values are rounded to whole numbers
                // afterwards. For example, 1260 × 1.26 = 1587.6, which rounds to 1588.
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerMaxExp *= 1.26f;
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerExp =
                    (float)Math.Round((double)SaveDataManager.Instance.GetCurrentPlayerData().PlayerExp, 0);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerMaxExp =
                    (float)Math.Round((double)SaveDataManager.Instance.GetCurrentPlayerData().PlayerMaxExp, 0);

                // The level-up pop-up appears only on the pass whose exp is below the new bar. A
                // jump of several levels therefore shows it once, from the innermost call.
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerExp >=
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerMaxExp)
                {
                    CheckLevel();
                }
                else
                {
                    Transform canvas;
                    // The pop-up goes under the FScriptsHandler canvas when that instance exists,
                    // and otherwise under the first MainGameScene object.
                    if (FScriptsHandler.Instance != null)
                    {
                        canvas = FScriptsHandler.Instance.m_Canvas.transform;
                    }
                    else
                    {
                        canvas = FindObjectOfType<MainGameScene>().transform;
                    }

                    if (!SaveDataManager.Instance.IsCurrentlySandbox())
                        GameManager.Instance.ShowLevelUpPopUp(canvas);
                }
                
                // This flag and the achievement block run on every pass, including the outer calls
                // after their recursion returns.
                SaveDataManager.Instance.GetCurrentPlayerData().ShowSkillsAnimation = true;
                
                // Sandbox play stops here, so levels gained there unlock no Steam achievements.
                if (SaveDataManager.Instance.IsCurrentlySandbox()) return;

                #region Achievement

                // Each achievement is set only if its state could be read and it is still locked,
                // and stats are stored only when SetAchievement succeeds. The checks use >=, so
                // jumping past a threshold still unlocks it.
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel >= 5 &&
                    Steamworks.SteamUserStats.GetAchievement("FIVE_LEVEL_ACHIEVEMENT", out bool b5) && !b5)
                    if (Steamworks.SteamUserStats.SetAchievement("FIVE_LEVEL_ACHIEVEMENT"))
                        Steamworks.SteamUserStats.StoreStats();
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel >= 10 &&
                    Steamworks.SteamUserStats.GetAchievement("TEN_LEVEL_ACHIEVEMENT", out bool b10) && !b10)
                    if (Steamworks.SteamUserStats.SetAchievement("TEN_LEVEL_ACHIEVEMENT"))
                        Steamworks.SteamUserStats.StoreStats();
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel >= 30 &&
                    Steamworks.SteamUserStats.GetAchievement("THIRTIETH_LEVEL_ACHIEVEMENT", out bool b30) && !b30)

                    if (Steamworks.SteamUserStats.SetAchievement("THIRTIETH_LEVEL_ACHIEVEMENT"))
                        Steamworks.SteamUserStats.StoreStats();
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel >= 80 &&
                    Steamworks.SteamUserStats.GetAchievement("EIGHTIETH_LEVEL_ACHIEVEMENT", out bool b80) && !b80)

                    if (Steamworks.SteamUserStats.SetAchievement("EIGHTIETH_LEVEL_ACHIEVEMENT"))
                        Steamworks.SteamUserStats.StoreStats();

                #endregion
            }
        }
        #endregion

        #region Licences

        /// <summary>
        /// Returns true when any owned licence has this mapId.
        /// </summary>
        public bool CheckLicences(int mapId)
        {
            for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerLicenses.Count; i++)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLicenses[i].mapId == mapId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Buys the licence for gameLocations[mapId]. The price is charged through
        /// AddSubPlayerCashValue as a negative amount, and the licence is stored only when that
        /// call returns true. An index outside gameLocations throws before any money moves.
        /// </summary>
        public bool BuyLicence(int mapId)
        {
            int cost = GameManager.Instance.gameLocations[mapId].licensePrize;
            if (AddSubPlayerCashValue(-cost))
            {
                CLicences cLicences = new CLicences();
                cLicences.mapId = mapId;
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerLicenses.Add(cLicences);
                return true;
            }

            return false;
        }

        #endregion

        #region Boost Token

        /// <summary>
        /// Adds boost time to the exp token. With the exp_boost_5p skill the value gets five
        /// percent more, so 60 becomes 63; the sum is worked out in double and then cast to float.
        /// </summary>
        public void AddExpBoostTime(float value)
        {
            if (SaveDataManager.Instance.HasCurrentPlayerSkill(GameManager.Skills.exp_boost_5p))
                SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostExp += ((float)(value + value * 0.05));
            else
                SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostExp += value;
            Debug.Log("Add time to exp token");
            Debug.Log("time boost exp: " + SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostExp.ToString());
        }

        public void AddCashBoostTime(float value)
        {
            // cash_boost_10p is checked first, and the two bonuses do not add up. With both
            // skills, 60 becomes 66; with only the 5p skill, it becomes 63.
            if (SaveDataManager.Instance.HasCurrentPlayerSkill(GameManager.Skills.cash_boost_10p))
                SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostCash += ((float)(value + value * 0.1));
            else if (SaveDataManager.Instance.HasCurrentPlayerSkill(GameManager.Skills.cash_boost_5p))
                SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostCash += ((float)(value + value * 0.05));
            else
                SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostCash += value;
            Debug.Log("Add time to cash token");
            Debug.Log("time boost cash: " + SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostCash.ToString());
        }

        #endregion
    }

    #endregion
}
