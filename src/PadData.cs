/*
 * Fixed description of one pad slot: its index, which is also its level and instrument index, its
 * key, sprite letter and stage position.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PadData {
    public int index;
    public KeyCode key;
    public string letter;
    public Vector2 position;

    public PadData (int index, KeyCode key, string letter, Vector2 position) {
        this.index = index;
        this.key = key;
        this.letter = letter;
        this.position = position;
    }
}
