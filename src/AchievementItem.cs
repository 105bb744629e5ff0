/*
 * Shows one achievement row and lets the player claim its coin reward. SetAchievement picks a
 * state from the progress and from whether AchivementManager already records the claim: claimable
 * (reward button), claimed (tick) or in progress (coin text). OnClickReward pays out, records the
 * claim, refreshes the scene's coin label and reports the event.
 */
using Rooster;
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
    public UILabel txtDescription;
    public GameObject buttonGetReward;
    public UISprite iconTick;
    public UILabel txtReward;
    public UILabel txtCoinReward;

    public AchivementGame achieveGame { get; set; }

    bool passed = false;

    public void SetAchievement(AchivementGame achieveGame)
    {
        this.achieveGame = achieveGame;

        // Tested before the clamp below, so 12 of 10 still counts as reached.
        if (achieveGame.currentNumber >= achieveGame.maxNumber)
        {
            passed = true;
        }
        iconTick.gameObject.SetActive(false);

        if (passed && !SingletonGame<AchivementManager>.Instance.IsPassed(this.achieveGame.title, this.achieveGame.id))
        {
            buttonGetReward.SetActive(true);
            txtCoinReward.gameObject.SetActive(false);
            // Replaces the numeric name the scene manager gave this row before it repositions the
            // grid: "-1" for claimable rows, "999" for claimed ones.
            gameObject.name = "-1";
        }
        else
        {
            buttonGetReward.SetActive(false);
            if (SingletonGame<AchivementManager>.Instance.IsPassed(this.achieveGame.title, this.achieveGame.id))
            {
                txtCoinReward.gameObject.SetActive(false);
                iconTick.gameObject.SetActive(true);

                gameObject.name = "999";
            }
            else
                txtCoinReward.text = achieveGame.coinReward + "$";
        }
        // Writes into the shared achievement object, so 12 of 10 is stored and shown as 10/10.
        if (achieveGame.currentNumber > achieveGame.maxNumber)
        {
            achieveGame.currentNumber = achieveGame.maxNumber;
        }
        // The "[r]" marker in the description becomes the progress, e.g. "3/10".
        txtDescription.text = SingletonGame<AchivementManager>.Instance.GetDescription(achieveGame.title).Replace("[r]", achieveGame.currentNumber + "/" + achieveGame.maxNumber);
        txtReward.text = achieveGame.coinReward + "$";
    }

    public void OnClickReward()
    {
        SoundManager.Instance.PlaySound("UI_button");
        GameSharedPref.SetCoin(achieveGame.coinReward);
        PopupConfirm.Instance.Show("Success", "You received " + achieveGame.coinReward + " coins", () =>
            {

            });
        SingletonGame<AchivementManager>.Instance.SetPassedAchievement(achieveGame.title, achieveGame.id);
        SingletonGame<AchievementSceneManager>.Instance.UpdateCoin();
        buttonGetReward.SetActive(false);

        iconTick.gameObject.SetActive(true);
        // Strips NGUI colour tags so analytics gets plain text.
        var desc = txtDescription.text.Replace("[f9ff4a]", string.Empty).Replace("[-]",string.Empty);
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.AchievementSuccess, "Achievement : " + desc + " | coins : " + txtReward.text);
        SingletonGame<GPSManager>.Instance.UnLockAchievement(achieveGame.aGoogleGame, null);
    }
}
