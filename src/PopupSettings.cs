/*
 * Runs the settings popup. Show sets up the reset button, starts the open tweens and reads
 * SoundManager and SettingManager to refresh the music, sound, grid and vibrate widgets. Each
 * OnClick handler flips one setting, updates its widget and plays a button sound. Both ways of
 * closing add a callback to tweenPosition.onFinished and keep it in tweenPosDel, so Show can
 * remove it before the next open tween finishes. Resetting progress is blocked in the main game,
 * both by greying out the button and by a check in the handler.
 */
using System.Collections.Generic;
using UnityEngine;
using Rooster;

public class PopupSettings : MonoBehaviour {
    /// <summary>
    /// Cache filled on first use of Instance; it is null until then.
    /// </summary>
    private static PopupSettings instance;
    public Transform cangatMusic;
    public Transform cangatSound;
    public List<UISprite> gridList;
    public List<UILabel> textGridList;
    public UISprite buttonVibrate;
    public UISprite buttonResetProgress;
    /// <summary>
    /// On and off knob positions for the music and sound switches. Both switches share the same
    /// pair, which differs only in x. They stay zero until the first OnEnable fills them.
    /// </summary>
    private Vector3 musicPosOn;
    private Vector3 musicPosOff;
    private Vector3 soundPosOn;
    private Vector3 soundPosOff;
    public TweenAlpha tweenAlpha;
    public TweenPosition tweenPosition;
    public TweenPosition musicPosition;
    public TweenPosition soundPosition;
    /// <summary>
    /// The callback most recently added to tweenPosition.onFinished, kept so Show can remove it.
    /// </summary>
    private EventDelegate tweenPosDel;

    /// <summary>
    /// On first access this looks up the PopupSettings in the scene and caches it. If there is
    /// none, FindObjectOfType returns null.
    /// </summary>
    public static PopupSettings Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<PopupSettings>();
            }
            return instance;
        }
    }

    void Awake() {

    }

    void OnEnable() {
        musicPosOn = new Vector3(-27.69f, -3.41f, 0);
        musicPosOff = new Vector3(26.8f, -3.41f, 0);
        soundPosOn = new Vector3(-27.69f, -3.41f, 0);
        soundPosOff = new Vector3(26.8f, -3.41f, 0);
    }

    //thay doi status
    void ChangeStatusMusicAndSound() {
        // Knobs are placed directly with no tween, so the popup opens already showing the stored
        // state.
        if (SoundManager.Instance.IsMusicOn) {
            cangatMusic.transform.localPosition = musicPosOn;
        }
        else {
            cangatMusic.transform.localPosition = musicPosOff;
        }
        if (SoundManager.Instance.IsSoundOn) {
            cangatSound.transform.localPosition = soundPosOn;
        }
        else {
            cangatSound.transform.localPosition = soundPosOff;
        }
    }

    /// <summary>
    /// Clears every option, then marks only the first true flag in the order hide, drag, always. If
    /// no flag is set, all options stay off. Indexes 0 to 2 require gridList to hold at least three
    /// sprites.
    /// </summary>
    void ChangeStatusGrid() {
        for (int i = 0; i < gridList.Count; i++) {
            gridList[i].spriteName = "grid_off";
        }
        if (SettingManager.Instance.IsHide) {
            gridList[0].spriteName = "grid_on";
        }
        else if (SettingManager.Instance.IsOnDrag) {
            gridList[1].spriteName = "grid_on";
        }
        else if (SettingManager.Instance.IsAlways) {
            gridList[2].spriteName = "grid_on";
        }

    }

    void ChangeStatusVibrate() {
        if (SettingManager.Instance.VibrateOn()) {
            buttonVibrate.spriteName = "vibrate_on";
        }
        else {
            buttonVibrate.spriteName = "vibrate_off";
        }
    }

    public void OnClickMusic() {
        // When music is on, the knob tween plays forward and music stops. When it is off, the
        // tween plays in reverse and music starts again.
        if (SoundManager.Instance.IsMusicOn) {
            musicPosition.PlayForward();
            SoundManager.Instance.MusicOff();
        }
        else {
            musicPosition.PlayReverse();
            SoundManager.Instance.MusicOn();

            // After music is turned back on, a track is restarted: the tower scene's music when a
            // TowerSound object exists, otherwise home_music.
            TowerSound towerSound = FindObjectOfType<TowerSound>();
            if (towerSound != null)
                TowerSound.Instance.PlayMusic();
            else
                SoundManager.Instance.PlayMusic("home_music");
        }
        SoundManager.Instance.PlaySound("UI_button2");
    }

    public void OnClickSound() {
        // Unlike OnClickMusic, the click sound plays here before the toggle rather than after it.
        SoundManager.Instance.PlaySound("UI_button2");
        if (SoundManager.Instance.IsSoundOn) {
            soundPosition.PlayForward();
            SoundManager.Instance.SoundOff();
        }
        else {
            soundPosition.PlayReverse();
            SoundManager.Instance.SoundOn();
        }
    }

    //tat bat grid
    void SettingGrid(int type) {
        // type serves both as the gridList index and as the value passed to SetGrid. So HIDE_GRID,
        // DRAG_GRID and ALWAY_GRID must equal 0, 1 and 2, the order ChangeStatusGrid assumes.
        for (int i = 0; i < gridList.Count; i++) {
            gridList[i].spriteName = "grid_off";
        }
        gridList[type].spriteName = "grid_on";
        SettingManager.Instance.SetGrid(type);
        SoundManager.Instance.PlaySound("UI_button2");
    }

    //tat bat hide
    public void OnClickHide() {
        SettingGrid(SettingManager.HIDE_GRID);
    }

    //tat bat drag
    public void OnClickDrag() {
        SettingGrid(SettingManager.DRAG_GRID);
    }

    //tat bat always
    public void OnClickAlway() {
        SettingGrid(SettingManager.ALWAY_GRID);
    }

    public void OnClickResetProgress() {
        // Does nothing in the main game. Otherwise only the confirm callback of the popup wipes
        // the saved progress.
        if (GameContext.Instance.IsMainGame)
            return;
        PopupConfirm.Instance.Show("Confirm", "Are you sure reset game?", () => {
            GameSharedPref.ResetGame();
            SoundManager.Instance.PlaySound("UI_button2");
        });
    }

    public void OnClickVibrate() {
        // The vibrate setting is stored as 0 or 1. Turning it on also fires one vibration right
        // away.
        if (SettingManager.Instance.VibrateOn()) {
            buttonVibrate.spriteName = "vibrate_off";
            SettingManager.Instance.SetVibrate(0);
        }
        else {
            buttonVibrate.spriteName = "vibrate_on";
            SettingManager.Instance.SetVibrate(1);
            SettingManager.Instance.Vibrate();
        }
        SoundManager.Instance.PlaySound("UI_button2");
    }

    public void OnClickExit() {
        // When the settings control group is showing, the panel tweens out and the group reappears
        // only once the position tween ends, through OnFinishShowGroup. Otherwise Hide runs and,
        // in the main game, the main game root is hidden as well.
        if (SettingControlManager.IsShow) {
            tweenAlpha.PlayReverse();
            tweenPosition.PlayReverse();

            SettingControlManager.Instance.ShowFade();

            tweenPosDel = new EventDelegate(OnFinishShowGroup);
            tweenPosition.onFinished.Add(tweenPosDel);
        }
        else {
            Hide();
            if (GameContext.Instance.IsMainGame)
                UIMainGameManager.Instance.HideRoot();
            SoundManager.Instance.PlaySound("UI_button2");
        }
    }

    private void OnFinishShowGroup() {
        SettingControlManager.Instance.ShowGroup();
    }

    public void Show() {
        if (GameContext.Instance.IsMainGame) {
            // In the main game the reset button is tinted grey (124/255 on each channel), and the
            // UIButton and UIButtonScale on its parent are disabled.
            Color newColor = new Color(124f / 255, 124f / 255, 124f / 255);
            buttonResetProgress.color = newColor;
            buttonResetProgress.transform.parent.GetComponent<UIButton>().enabled = false;
            buttonResetProgress.transform.parent.GetComponent<UIButtonScale>().enabled = false;
        }
        else {
            Color newColor = new Color(1, 1, 1);
            buttonResetProgress.color = newColor;
            buttonResetProgress.transform.parent.GetComponent<UIButton>().enabled = true;
            buttonResetProgress.transform.parent.GetComponent<UIButtonScale>().enabled = true;
        }

        // Removes the close callback left by the last Hide or OnClickExit, so it does not fire
        // when this open tween finishes.
        tweenPosition.onFinished.Remove(tweenPosDel);

        tweenAlpha.PlayForward();
        tweenPosition.PlayForward();

        // These read the managers on every open, so changes made elsewhere appear the next time
        // the popup is shown.
        ChangeStatusMusicAndSound();
        ChangeStatusGrid();
        ChangeStatusVibrate();
    }

    public void Hide() {
        tweenAlpha.PlayReverse();
        tweenPosition.PlayReverse();

        // This replaces tweenPosDel, so Show later removes this OnFinish callback.
        tweenPosDel = new EventDelegate(OnFinish);
        tweenPosition.onFinished.Add(tweenPosDel);
    }

    private void OnFinish() {
        // Runs when the close tween ends. In the main game it hides the root without a tween,
        // because the panel has already animated out.
        if (GameContext.Instance.IsMainGame)
            UIMainGameManager.Instance.HideRootNotTween();
    }
}
