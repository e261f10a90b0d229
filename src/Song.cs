/*
 * Ordered notes of one level, filled by Game.LoadXml in file order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Song {
	public Boo.Lang.List<Note> notes;

    public Song () {
        notes = new Boo.Lang.List<Note>();
    }
}
