/*
 * Level-select tile for one pad slot. Hearts of -1 draw the plain pad with a lock icon. Any other
 * value draws the lit pad with the level number (index + 1) and three hearts, each filled when
 * hearts reaches its position. hitRect copies the background sprite's texture rectangle for touch
 * tests in local space.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelPad : FContainer {
    public Rect hitRect;
    public int hearts;
    public PadData padData;

    public LevelPad (PadData padData, int hearts) {
        this.padData = padData;
        this.hearts = hearts;
        SetPosition(padData.position);

        FSprite bg;
        if (locked) {
            bg = new FSprite("common/btn-" + padData.letter);
            AddChild(bg);
            AddChild(new FSprite("level/locked"));
        } else {
            bg = new FSprite("common/btn-" + padData.letter + "-on");
            AddChild(bg);
            FSprite number = new FSprite ("level/" + (padData.index + 1));
            number.y = 10;
            AddChild (number);
            FSprite heart;
            for (int i = 1; i < 4 ; i++) {
                if (hearts < i) heart = new FSprite ("level/life-empty");
                else heart = new FSprite ("level/life");
                // The hearts for i = 1, 2, 3 sit at x = -38, 0 and 38.
                heart.x = (i - 2) * 38;
                heart.y = -45;
                AddChild (heart);
            }
        }

        hitRect = bg.textureRect;
    }

    public bool locked {
        get {
            return hearts == -1;
        }
    }
}
