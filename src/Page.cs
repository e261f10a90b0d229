/*
 * Base for screens that Game.GoToPage creates by name, adds to the stage and then starts.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Page : FContainer {
	public Page() {

    }

	public override void Start() {}
}
