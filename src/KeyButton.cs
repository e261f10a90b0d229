/*
 * FButton that also reacts to one keyboard key. Each frame, a key press becomes a synthetic touch
 * beginning at the button's local origin, and a key release becomes a touch ending there. The
 * button's own touch handling then runs as it would for a tap.
 */
using UnityEngine;

[System.Serializable]
public class KeyButton : FButton {
    public KeyCode key;

    public KeyButton (KeyCode key, string upElementName, string downElementName, string clickSoundName) : base(upElementName, downElementName, clickSoundName) {
        this.key = key;
    }

    public override void HandleUpdate () {
        if (Input.GetKeyDown(key)) {
            FTouch touch = new FTouch();
            touch.position = LocalToGlobal(new Vector2(0, 0));
            touch.fingerId = 0;
            touch.tapCount = 1;
            touch.phase = TouchPhase.Began;
            HandleSingleTouchBegan (touch);
        }

        if (Input.GetKeyUp (key)) {
            FTouch touch = new FTouch();
            touch.position = LocalToGlobal(new Vector2(0, 0));
            touch.fingerId = 0;
            touch.tapCount = 1;
            touch.phase = TouchPhase.Ended;
            HandleSingleTouchEnded (touch);
        }
    }
}
