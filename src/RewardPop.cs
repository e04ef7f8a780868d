/*
 * Shows reward popups one after another over the "TopView" object. PopuRewardPanel reads each
 * reward's coin amount from PlayerPrefs under its type key and runs OpenRewardDialog for it,
 * waiting for each to finish before starting the next. OpenRewardDialog loads the reward bundle,
 * stacks a shade and a reward panel, then cleans up once the panel reports IsFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalviVan;
using UnityEngine;
using UnityEngine.SceneManagement;
using EvleRio;


public class RewardPop : Common.MonoSingleton<RewardPop>
{
    protected override void Init()
    {
        base.Init();
    }

    public IEnumerator PopuRewardPanel(List<string> RewardType)
    {
        Debug.Log("PopuRewardPanel");
        foreach (var Type in RewardType)
        {
            // The stored string must parse as a long, so a missing key (read as an empty string)
            // or a non-numeric value throws here.
            yield return StartCoroutine(OpenRewardDialog(Type, long.Parse(PlayerPrefs.GetString(Type))));
        } 
    }

    IEnumerator RewardPanel(string type, GameObject Spanel)
    {
        GameObject panel = LobbyResourcesLoader.Reward.GetGameObject("encourage/fab_reward");
        GameObject reward = Instantiate(panel, Spanel.transform, false);

        reward.AddComponent<PopUp>().InitPop(true);

        RewardPanel rewardPanel = reward.AddComponent<RewardPanel>();
        rewardPanel.InitReward(type, PlayerPrefs.GetString(type));

        yield return new WaitUntil(() => rewardPanel.IsFinish);
    }

    public IEnumerator OpenRewardDialog(string type, long coins)
    {
        GameObject topview = GameObject.Find("TopView");

        yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_rewards));

        GameObject Sdpanel = LobbyResourcesLoader.Reward.GetGameObject("encourage/shadepanel");
        if (Sdpanel == null)
        {
            // Exits without removing the reward key or clearing the bundle, so the amount stays
            // stored.
            yield break;
        }
        GameObject shadePanel = Instantiate(Sdpanel, topview.transform, false);
        GameObject panel = LobbyResourcesLoader.Reward.GetGameObject("encourage/fab_reward");
        GameObject reward = Instantiate(panel, shadePanel.transform, false);
        reward.AddComponent<PopUp>().InitPop(true);
        RewardPanel rewardPanel = reward.AddComponent<RewardPanel>();
        rewardPanel.InitReward(type, coins.ToString());
        yield return new WaitUntil(() => rewardPanel.IsFinish);
        Destroy(shadePanel);
        // Deleting the key removes the stored amount once the popup has been shown.
        PlayerPrefs.DeleteKey(type);
        ResourcesLoader.ClearAssetBundleLoader(BundleType.lobby_rewards);
    }
}
