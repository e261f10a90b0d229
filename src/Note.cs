/*
 * One song step: its time in position units and the pad index that plays it.
 */
using System;

[System.Serializable]
public class Note {
    public int position;
    public int instrument;
}
