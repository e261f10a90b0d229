/*
 * In-game pad placed at its PadData position. It takes its sound from Game.instance.sounds by
 * index, and Press and Release switch between the plain and the lit atlas element for its letter.
 * hitRect is the sprite's texture rectangle, used for touch tests in local space.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Pad : FContainer {
    protected FAtlasElement _upElement;
    protected FAtlasElement _downElement;

    public string sound;
    public Rect hitRect;
    public PadData padData;

    protected FSprite _sprite;

    public Pad (PadData padData) {
        this.padData = padData;
        SetPosition(padData.position);
        sound = Game.instance.sounds[padData.index];
        _upElement = Futile.atlasManager.GetElementWithName("common/btn-" + padData.letter);
        _downElement = Futile.atlasManager.GetElementWithName("common/btn-" + padData.letter + "-on");
        _sprite = new FSprite(_upElement.name);
        AddChild(_sprite);
        hitRect = _sprite.textureRect;
    }

    public void Press () {
        _sprite.element = _downElement;
    }

    public void Release () {
        _sprite.element = _upElement;
    }
}
