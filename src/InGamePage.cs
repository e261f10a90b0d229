/*
 * Runs one level as a call-and-repeat game. After the get-ready button, SimonSays starts a demo in
 * which HandleUpdate plays the first notes_reached notes of the song on the pads at their timed
 * positions. Input is then enabled, and each touched pad is checked against that prefix of the
 * song. A full correct answer adds 20 points and lengthens the demo by one note until the whole
 * song is repeated. A wrong pad costs a heart and 20 points and replays the demo, and dropping
 * below zero hearts loses the level. The flags is_playing, displaying_message and paused together
 * decide when input comes back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InGamePage : Page, FSingleTouchableInterface {
    protected FSprite background;

    protected FButton playButton;
    protected FButton pauseButton;
    protected FLabel scoreLabel;

    protected FSprite ouch;
    protected FSprite argh;
    protected FSprite well_done;

    protected int frameCount;

    protected List<Pad> pads;
    protected Song song;

    protected PauseOverlay pauseOverlay;

    protected bool is_playing;
    protected bool displaying_message;
    protected bool blockedUI;
    protected bool paused;

    protected int _score;
    protected Life life;

    /// <summary>
    /// Length of the song prefix the player must repeat; it starts at one note.
    /// </summary>
    protected int notes_reached;
    /// <summary>
    /// Pad indices the player has hit since the last demo began.
    /// </summary>
    protected List<int> sequence_played;
    /// <summary>
    /// Next note of the demo; it only runs from 0 to notes_reached - 1.
    /// </summary>
    protected int note_index;
    /// <summary>
    /// Seconds since the demo began. It starts at -1, which gives a one-second lead before position
    /// 0.
    /// </summary>
    protected float time_bar;
    protected int bpm;
    /// <summary>
    /// With 0.5 seconds per beat and 48 position units per beat, a note at position 96 plays 1.0 s
    /// after time zero.
    /// </summary>
    protected double secPerBeat;
    protected int posPerBeat;

    public InGamePage () {
        background = new FSprite("common/bg");

        playButton = new FButton("in-game/get-ready", "in-game/get-ready", "ClickSound");
        pauseButton = new FButton("in-game/btn-pause", "in-game/btn-pause-on", "ClickSound");
        scoreLabel = new FLabel("myriad", "0");

        ouch = new FSprite("in-game/ouch");
        argh = new FSprite("in-game/argh");
        well_done = new FSprite("in-game/well-done");

        pads = new List<Pad>();
        pauseOverlay = new PauseOverlay(this);
        // Touch stays blocked until the first demo has finished.
        blockedUI = true;

        life = new Life(3);
        notes_reached = 1;
        sequence_played = new List<int>();

        bpm = 120;
        secPerBeat = 0.5;
        posPerBeat = 48;

        ListenForUpdate(HandleUpdate);
    }

    public int Score {
        get { return _score; }
        set {
            _score = value;
            scoreLabel.text = value.ToString();
        }
    }

    public override void Start () {
        // Game.currentLevel must already be set, which Game.SelectLevel does before switching
        // here.
        song = Game.instance.currentSong;
        AddChild(background);

        scoreLabel.y = Futile.screen.halfHeight - 35;
        AddChild(scoreLabel);

        pauseButton.y = Futile.screen.halfHeight - 26;
        pauseButton.x = 170;
        AddChild(pauseButton);

        life.y = Futile.screen.halfHeight - 26;
        life.x = -160;
        AddChild(life);

        Pad pad;
        // Pads are added in PadData order, so pads[i] is the pad for instrument index i.
        foreach(PadData padData in Game.instance.pads) {
            pad = new Pad(padData);
            pads.Add(pad);
            AddChild(pad);
        }

        AddChild(playButton);

        playButton.SignalRelease += HandlePlayButtonRelease;

        // initial scale
        playButton.scale = 0;

        Go.to(playButton, 1.5f, new TweenConfig()
            .setDelay(0.2f)
            .floatProp("scale", 1f)
            .setEaseType(EaseType.ElasticOut));
    }

    public void HandlePlayButtonRelease(FButton button) {
        Go.to(button, 0.5f, new TweenConfig()
            .floatProp("scale", 0.5f)
            .setEaseType(EaseType.CircOut)
            .onComplete(HandlePlayButtonReleaseComplete));
    }

    public void HandlePlayButtonReleaseComplete(AbstractTween tween) {
        playButton.RemoveFromContainer();
        // Pause is hooked only once the get-ready tween ends, so the pause button does nothing
        // before play starts.
        pauseButton.SignalRelease += Pause;
        SimonSays();
    }

    public void Pause(FButton button) {
        GoBack();
    }

    public void Resume() {
        paused = false;
        // Input comes back only where the demo and messages would have given it back.
        if (!is_playing && !displaying_message) EnableUI();
        RemoveChild(pauseOverlay);
    }

    /// <summary>
    /// Each pad tests the touch in its own local space against its texture rectangle.
    /// </summary>
    public override bool HandleSingleTouchBegan(FTouch touch) {
        Vector2 lpos;

        foreach (Pad pad in pads) {
            lpos = pad.GlobalToLocal(touch.position);
            if (pad.hitRect.Contains(lpos)) HitPad(pad);
        }
        return false;
    }

    /// <summary>
    /// Starts or replays the demo from note 0 and clears the player's answer. Input stays off until
    /// HandleUpdate finishes the demo.
    /// </summary>
    public void SimonSays () {
        is_playing = true;
        DisableUI();
        note_index = 0;
        time_bar = -1;
        sequence_played.Clear();
    }

    public void HandleUpdate() {
        frameCount++;
        if (is_playing) {
            Note note = song.notes[note_index];
            // Converts note units to seconds, for example 48 * 0.5 / 48 = 0.5 s.
            double position = note.position * secPerBeat / posPerBeat;

            // At most one note plays per frame, once time_bar has passed its time.
            if (position < time_bar) {
                HitPad(pads[note.instrument]);
                note_index++;
                // Example: with notes_reached 3, the demo stops after index 2. If paused, Resume
                // gives input back instead.
                if (note_index > notes_reached - 1) {
                    is_playing = false;
                    if (!paused) EnableUI();
                }
            }
            // time_bar freezes while paused, so the demo continues from where it stopped.
            if (!paused) time_bar += Time.deltaTime;
        }

        if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) GoBack();
    }

    public void GoBack() {
        paused = true;
        DisableUI();
        AddChild(pauseOverlay);
    }

    /// <summary>
    /// Shared by the demo and the player. Input is blocked until the press tween completes, so
    /// player taps are handled one at a time; a demo press lasts 0.1 s and a player press 0.01 s.
    /// </summary>
    public void HitPad (Pad pad) {
        DisableUI();

        pad.Press();
        FSoundManager.PlaySound(pad.sound);

        if (is_playing) Go.to(pad, 0.1f, new TweenConfig()
            .floatProp("scale", 0.95f)
            .setEaseType(EaseType.QuadOut)
            .onComplete(HandleHitPadComplete));
        else Go.to(pad, 0.01f, new TweenConfig()
            .floatProp("scale", 0.95f)
            .setEaseType(EaseType.QuadOut)
            .onComplete(HandleHitPadComplete));

        if (!is_playing) {
            sequence_played.Add(pad.padData.index);

            // Example: the song's instruments are 4, 7, 2 and notes_reached is 2. Hitting 4 and
            // then 7 keeps the prefix correct and reaches the count, so NextChallenge runs.
            if (isSequenceOk()) {
                if (sequence_played.Count == notes_reached) NextChallenge();
            } else {
                // Hearts go 3, 2, 1, 0 on the first three mistakes, each showing Ouch. The fourth
                // mistake gives -1 and loses the level.
                life.Hearts = life.Hearts - 1;
                Score = Score - 20;
                if (life.Hearts < 0) Argh();
                else Ouch();
            }
        }
    }

    public void HandleHitPadComplete(AbstractTween tween) {
        // The tween was started on a pad, so its target is cast back to Pad.
        Pad pad = (tween as Tween).target as Pad;
        Go.to(pad, 0.1f, new TweenConfig()
            .floatProp ("scale", 1));
        pad.Release();
        // While a message shows, input stays off until its completion handler moves on; while
        // paused, until Resume.
        if (!is_playing && !displaying_message && !paused) EnableUI();
    }

    public void NextChallenge() {
        Score = Score + 20;
        // When the repeated prefix is the whole song, the level is won; otherwise the demo grows
        // by one note.
        if (sequence_played.Count == song.notes.Count) WellDone();
        else {
            notes_reached++;
            SimonSays();
        }
    }

    public void Ouch () {
        AddChild(ouch);
        FSoundManager.PlaySound("ouch");
        displaying_message = true;
        ouch.scale = 0;
        Go.to (ouch, 1f, new TweenConfig()
            .setDelay(0.3f)
            .floatProp("scale", 1f)
            .setEaseType(EaseType.ElasticOut)
            .onComplete(OuchComplete));
    }

    /// <summary>
    /// Replays the demo at the same length, because notes_reached is unchanged after a mistake.
    /// </summary>
    public void OuchComplete (AbstractTween tween) {
        displaying_message = false;
        ouch.RemoveFromContainer();
        SimonSays();
    }

    public void Argh () {
        AddChild(argh);
        FSoundManager.PlaySound ("argh");
        displaying_message = true;
        argh.scale = 0;
        Go.to (argh, 1f, new TweenConfig()
            .setDelay(0.5f)
            .floatProp("scale", 1f)
            .setEaseType(EaseType.ElasticOut)
            .onComplete(ArghComplete));
    }

    public void ArghComplete (AbstractTween tween) {
        displaying_message = false;
        // Game.LevelLost records the loss and switches to the level page.
        Game.instance.LevelLost();
    }

    public void DisableUI () {
        blockedUI = true;
        DisableSingleTouch();
    }

    public void EnableUI () {
        blockedUI = false;
        EnableSingleTouch();
    }

    /// <summary>
    /// Compares each played pad index with the instrument of the song note at the same position. It
    /// runs after every hit, so it catches a mistake at once.
    /// </summary>
    public bool isSequenceOk () {
        int i = 0;
        foreach (int played_note in sequence_played) {
            if (played_note != song.notes[i].instrument) return false;
            i++;
        }
        return true;
    }

    public void WellDone () {
        AddChild(well_done);
        FSoundManager.PlaySound ("well-done");
        displaying_message = true;
        well_done.scale = 0;
        Go.to (well_done, 1f, new TweenConfig()
            .setDelay(0.3f)
            .floatProp("scale", 1f)
            .setEaseType(EaseType.ElasticOut)
            .onComplete(WellDoneComplete));
    }

    public void WellDoneComplete (AbstractTween tween) {
        // Hearts here are 0 to 3, because a negative count has already ended the level in Argh.
        Game.instance.LevelCleared(life.Hearts, Score);
    }
}
