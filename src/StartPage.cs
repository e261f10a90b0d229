/*
 * Title screen. Start adds the background and the buttons, grows the play button in with an
 * elastic tween and places both buttons. Play opens the level page, while Exit and Android Escape
 * quit through Game.Exit, which first asks for an ad.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StartPage : Page {

    protected FSprite background;

    protected FButton playButton;
    protected FButton exitButton;
    protected int frameCount;

    public StartPage () {
        background = new FSprite("start/bg");

        playButton = new FButton("start/btn-play", "start/btn-play-on", "ClickSound");
        exitButton = new FButton("start/btn-exit", "start/btn-exit-on", "ClickSound");

        ListenForUpdate(HandleUpdate);
        ListenForResize(HandleResize);
    }

    public override void Start() {
        AddChild(background);

        AddChild(playButton);
        playButton.SignalRelease += HandlePlayButtonRelease;

        AddChild(exitButton);
        exitButton.SignalRelease += HandleExitButtonRelease;

        // initial scale
        playButton.scale = 0;

        Go.to(playButton, 1.5f, new TweenConfig()
          .setDelay(0.2f)
          .floatProp("scale", 1f)
          .setEaseType(EaseType.ElasticOut));

        // Called once directly so the buttons are placed before any resize event. The positions
        // are fixed whatever the orientation.
        HandleResize(true);
    }

    public void HandlePlayButtonRelease(FButton button) {
        Game.instance.GoToPage(PageType.LevelPage);
    }

    public void HandleExitButtonRelease(FButton button) {
        GoBack();
    }

    protected void HandleResize (bool wasOrientationChange) {
        playButton.x = -7;
        playButton.y = -113;

        exitButton.x = -7;
        exitButton.y = -228;
    }

    protected void HandleUpdate() {
        // The rotation is recomputed every frame from the frame counter, so the play button rocks
        // back and forth over each ping-pong period.
        playButton.rotation = -2 + RXMath.PingPong(frameCount, 300) * 4;
        frameCount++;

        //hack for Keyboard input
        if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
            GoBack();
        }
    }

    public void GoBack() {
        Game.instance.Exit();
    }
}
