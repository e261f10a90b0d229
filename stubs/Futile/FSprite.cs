// Stand-in for Futile's atlas elements, sprites, labels and buttons: an element is a name and a
// size read from the atlas data; nothing is drawn.
using System;
using UnityEngine;

public class FAtlasElement {
    public string name;
    public float width, height;
}

public class FSprite : FNode {
    public FAtlasElement element;

    public FSprite (string elementName) {
        element = Futile.atlasManager.GetElementWithName(elementName);
    }

    // Centred on the sprite, the element's size.
    public Rect textureRect => new Rect(-element.width / 2, -element.height / 2, element.width, element.height);
}

public class FLabel : FNode {
    public string text;
    protected FAtlasElement font;

    public FLabel (string fontName, string text) {
        font = Futile.atlasManager.fonts[fontName];
        this.text = text;
    }
}

// A single touch that begins inside the button presses it and is kept; when that touch ends
// inside, the click sound plays and SignalRelease fires.
public class FButton : FContainer, FSingleTouchableInterface {
    protected FAtlasElement upElement;
    protected FAtlasElement downElement;
    protected string clickSoundName;
    protected FSprite bg;

    public event Action<FButton> SignalRelease;

    public FButton (string upElementName, string downElementName, string clickSoundName) {
        upElement = Futile.atlasManager.GetElementWithName(upElementName);
        downElement = Futile.atlasManager.GetElementWithName(downElementName);
        this.clickSoundName = clickSoundName;
        bg = new FSprite(upElementName);
        AddChild(bg);
        EnableSingleTouch();
        ListenForUpdate(HandleUpdate);
    }

    public virtual void HandleUpdate () { }

    public override bool HandleSingleTouchBegan (FTouch touch) {
        if (!IsInside(touch)) return false;
        bg.element = downElement;
        return true;
    }

    public override void HandleSingleTouchEnded (FTouch touch) {
        bg.element = upElement;
        if (!IsInside(touch)) return;
        FSoundManager.PlaySound(clickSoundName);
        if (SignalRelease != null) SignalRelease(this);
    }

    protected bool IsInside (FTouch touch) => bg.textureRect.Contains(GlobalToLocal(touch.position));
}
