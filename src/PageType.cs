using System;

/// <summary>
/// The pages Game.GoToPage shows; each member but None is the name of a Page subclass.
/// </summary>
public enum PageType {
    None,
    StartPage,
    LevelPage,
    InGamePage
}
