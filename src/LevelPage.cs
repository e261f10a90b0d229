/*
 * Level-select screen. Start shows the summed score of all levels and one LevelPad per pad slot,
 * each built from the hearts stored for that level. A touch that begins inside a pad selects it: a
 * locked pad only plays a sound, and any other pad starts its level. The menu button and Android
 * Escape return to the start page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelPage : Page, FMultiTouchableInterface {
    protected FSprite background;

    protected FButton menuButton;
    protected int frameCount;

    protected Boo.Lang.List<LevelPad> pads;

    protected FLabel scoreLabel;

    public LevelPage () {
        background = new FSprite("common/bg");

        menuButton = new FButton("level/btn-menu", "level/btn-menu-on", "ClickSound");
        pads = new Boo.Lang.List<LevelPad>();

        scoreLabel = new FLabel("myriad", "0");

        EnableMultiTouch();
        ListenForUpdate(HandleUpdate);
    }

    public override void Start() {
        AddChild(background);

        // set players score
        scoreLabel.text = Game.instance.Score.ToString();
        scoreLabel.y = Futile.screen.halfHeight - 35;
        AddChild(scoreLabel);

        menuButton.y = Futile.screen.halfHeight - 26;
        menuButton.x = -150;
        AddChild(menuButton);

        menuButton.SignalRelease += MenuPressed;

        int hearts;
        LevelPad pad;
        // Pads follow Game.pads order, so a pad's index is also its level index.
        foreach(PadData padData in Game.instance.pads) {
            hearts = Game.instance.GetLevelHearts (padData.index);
            pad = new LevelPad (padData, hearts);
            pads.Add(pad);
            AddChild (pad);
        }
    }

    public void MenuPressed (FButton button) {
        GoBack();
    }

    /// <summary>
    /// Only touches in the Began phase count. The break stops at the first pad hit, so one touch
    /// selects at most one level.
    /// </summary>
    public override void HandleMultiTouch(FTouch[] touches) {
        foreach(FTouch touch in touches) {
            if (touch.phase == TouchPhase.Began) {
                foreach (LevelPad pad in pads) {
                    Vector2 lpos = pad.GlobalToLocal (touch.position);
                    if (pad.hitRect.Contains (lpos)) {
                        SelectLevel (pad);
                        break;
                    }
                }
            }
        }
    }

    public void HandleUpdate() {
        frameCount++;

        //hack for Keyboard input
        if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
            GoBack();
        }
    }

    public void GoBack() {
        Game.instance.GoToPage(PageType.StartPage);
    }

    /// <summary>
    /// Locked means stored hearts of -1. Game.SelectLevel resets the level's score and opens the
    /// in-game page.
    /// </summary>
    public void SelectLevel (LevelPad pad) {
        if (pad.locked) FSoundManager.PlaySound("locked");
        else {
            FSoundManager.PlaySound("select");
            Game.instance.SelectLevel(pad.padData.index);
        }

    }
}
