/*
 * Three-heart display for a level in play. As the count drops, the Hearts setter swaps the lost
 * heart's sprite to the empty image: 2 empties the third heart, 1 the second and 0 the first.
 * Hearts are never refilled, and values such as -1 or 3 change no sprite.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Life : FContainer {
    protected FSprite heart1;
    protected FSprite heart2;
    protected FSprite heart3;
    protected FAtlasElement empty_element;

    protected int hearts;

    public Life (int hearts) {
        heart1 = new FSprite ("in-game/life");
        heart2 = new FSprite ("in-game/life");
        heart3 = new FSprite ("in-game/life");
        empty_element = Futile.atlasManager.GetElementWithName ("in-game/life-empty");
        this.hearts = hearts;

        heart1.x = -40;
        AddChild (heart1);
        heart2.x =   0;
        AddChild (heart2);
        heart3.x =  40;
        AddChild (heart3);
    }

    public int Hearts {
        get { return hearts; }
        set {
            if (hearts == value) return;
            hearts = value;
            if (hearts == 2) heart3.element = empty_element;
            if (hearts == 1) heart2.element = empty_element;
            if (hearts == 0) heart1.element = empty_element;
        }
    }
}
