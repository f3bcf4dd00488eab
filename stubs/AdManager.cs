// Stand-in for the ad, store and social service. It logs each request and answers unpaid: no ad
// plays, no reward video completes (a callback gets false), nothing is bought and no coins are
// granted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public enum PageType { Menu, LvlSelection, Upgrade, InGame, LC, LF }
    public enum RewardType { Coins, DoubleCoins }

    public static AdManager instance;

    /// <summary>Every request, in order.</summary>
    public List<string> mlist_Requests = new List<string>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Log(string request)
    {
        mlist_Requests.Add(request);
        Debug.Log("[AdManager] " + request + " (unpaid)");
    }

    public void RunActions(PageType page, int level, int coins = 0) => Log($"RunActions {page} level {level} coins {coins}");
    public void ShowRewardVideo(int reward, RewardType type) => Log($"ShowRewardVideo {reward} {type}");

    public void ShowRewardVideoWithCallback(Action<bool> callback)
    {
        Log("ShowRewardVideoWithCallback");
        callback?.Invoke(false);
    }

    public void BuyItem(int id, bool flag = false, Action<bool> callback = null)
    {
        Log($"BuyItem {id}");
        callback?.Invoke(false);
    }

    public void ShowMoreGames() => Log("ShowMoreGames");
    public void ShowLeaderBoards() => Log("ShowLeaderBoards");
    public void ShowAchievements() => Log("ShowAchievements");
    public void FacebookShare(int type) => Log($"FacebookShare {type}");
}
