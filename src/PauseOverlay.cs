/*
 * Pause screen laid over an InGamePage. Resume hands control back to that page, which removes the
 * overlay and may re-enable input. Leave or Android Escape abandons the level by switching to the
 * level page without changing the stored hearts.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PauseOverlay : FContainer {
    protected FSprite background;

    protected FButton resumeButton;
    protected FButton leaveButton;

    /// <summary>
    /// The page whose Resume is called when play continues.
    /// </summary>
    protected InGamePage parent;

    public PauseOverlay (InGamePage parent) {
        background = new FSprite("in-game/pause-bg");
        this.parent = parent;
        AddChild(background);

        resumeButton = new FButton("in-game/btn-resume", "in-game/btn-resume-on", "ClickSound");
        resumeButton.y = 80;
        AddChild(resumeButton);
        resumeButton.SignalRelease += HandleResumeButtonRelease;

        leaveButton = new FButton("in-game/btn-leave", "in-game/btn-leave-on", "ClickSound");
        leaveButton.y = -80;
        AddChild(leaveButton);
        leaveButton.SignalRelease += HandleLeaveButtonRelease;

        ListenForUpdate(HandleUpdate);
    }

    public void HandleResumeButtonRelease(FButton button) {
        parent.Resume();
    }

    public void HandleLeaveButtonRelease(FButton button) {
        GoBack();
    }

    public void HandleUpdate() {

        if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) GoBack();
    }

    public void GoBack() {
        Game.instance.GoToPage(PageType.LevelPage);
    }
}
