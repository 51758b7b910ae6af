/*
 * ShowAd passes its reward string through the ad's result callback to HandleShowResult.
 * HandleShowResult grants nothing unless the result is Finished.
 */
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos, on the main camera: once a video is watched its reward is granted.
/// </summary>
public class ExampleScript : MonoBehaviour
{
    public string placementId = "rewardedVideo";
    public int coinsReward;

    public void ShowAd(string reward)
    {
        Advertisement.Show(placementId, new ShowOptions { resultCallback = result => HandleShowResult(result, reward) });
    }

    void HandleShowResult(ShowResult result, string reward)
    {
        if (result != ShowResult.Finished)
        {
            return;
        }
        // One reward string closes any open game-over dialog and then revives the player. The
        // other adds coinsReward coins, and any other string grants nothing.
        switch (reward)
        {
            case "复活":
                GameoverDialog dialog = FindObjectOfType<GameoverDialog>();
                if (dialog)
                {
                    dialog.Close();
                }
                Singleton<GameManager>.Ins.Revive();
                break;
            case "增加金币":
                Singleton<GameManager>.Ins.Coins += coinsReward;
                break;
        }
    }
}
