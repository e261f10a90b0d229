// Stand-in for Futile's engine side (Futile, FutileParams, FScreen, the atlas manager, touches,
// sounds, RXMath): it works as the game needs, but draws nothing and plays no sound; a sound
// prints its name.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Futile {
    public static readonly Futile instance = new Futile();
    public static FStage stage;
    public static FScreen screen;
    public static FAtlasManager atlasManager;

    FSingleTouchableInterface touchOwner;

    public void Init (FutileParams futileParams) {
        stage = new FStage();
        screen = new FScreen { halfHeight = futileParams.maxLength / futileParams.displayScale / 2 };
        atlasManager = new FAtlasManager();
        touchOwner = null;
    }

    // One frame: touches, then update handlers. Only the nodes on the stage when the frame began
    // take part, and only while they stay there.
    internal void Update (FTouch[] touches) {
        List<FNode> nodes = new List<FNode>();
        stage.Collect(nodes);
        foreach (FTouch touch in touches) {
            if (touch.phase == TouchPhase.Began) {
                for (int i = nodes.Count - 1; i >= 0 && touchOwner == null; i--) {
                    if (nodes[i] is FSingleTouchableInterface target && nodes[i].singleTouch && nodes[i].isOnStage
                        && target.HandleSingleTouchBegan(touch)) touchOwner = target;
                }
            } else if (touchOwner != null) {
                FSingleTouchableInterface owner = touchOwner;
                touchOwner = null;
                owner.HandleSingleTouchEnded(touch);
            }
        }
        if (touches.Length > 0) {
            foreach (FNode node in nodes) {
                if (node is FMultiTouchableInterface target && node.multiTouch && node.isOnStage) target.HandleMultiTouch(touches);
            }
        }
        foreach (FNode node in nodes) {
            if (node.update != null && node.isOnStage) node.update();
        }
    }
}

public class FutileParams {
    public Vector2 origin;
    internal float maxLength, displayScale;

    /// <summary>
    /// All four orientation flags are ignored here; Futile uses them to choose which orientations
    /// the screen may turn to.
    /// </summary>
    public FutileParams (bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown) { }

    /// <summary>
    /// Only the last call counts here, and resourceScale and resourceSuffix are ignored; Futile
    /// keeps every level and picks one by the screen's size.
    /// </summary>
    public void AddResolutionLevel (float maxLength, float displayScale, float resourceScale, string resourceSuffix) {
        this.maxLength = maxLength;
        this.displayScale = displayScale;
    }
}

public class FScreen {
    public float halfHeight;
}

public class FAtlasManager {
    readonly Dictionary<string, FAtlasElement> elements = new Dictionary<string, FAtlasElement>();
    internal readonly Dictionary<string, FAtlasElement> fonts = new Dictionary<string, FAtlasElement>();

    // The atlas data: a line "name width height" for each element.
    public void LoadAtlas (string atlasPath) {
        TextAsset data = Resources.Load(atlasPath) as TextAsset;
        foreach (string line in data.text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
            string[] fields = line.Split(' ');
            elements[fields[0]] = new FAtlasElement {
                name = fields[0],
                width = float.Parse(fields[1], CultureInfo.InvariantCulture),
                height = float.Parse(fields[2], CultureInfo.InvariantCulture)
            };
        }
    }

    /// <summary>
    /// The config path and offsets are ignored, so no glyph data is read, unlike Futile, which
    /// loads the font's config file.
    /// </summary>
    public void LoadFont (string name, string elementName, string configPath, float offsetX, float offsetY) {
        fonts[name] = GetElementWithName(elementName);
    }

    public FAtlasElement GetElementWithName (string elementName) {
        if (elements.TryGetValue(elementName, out FAtlasElement element)) return element;
        throw new Exception("Futile: the atlas has no element named " + elementName);
    }
}

public class FTouch {
    public Vector2 position;
    public int fingerId;
    public int tapCount;
    public TouchPhase phase;
}

public interface FSingleTouchableInterface {
    bool HandleSingleTouchBegan (FTouch touch);
    void HandleSingleTouchEnded (FTouch touch);
}

public interface FMultiTouchableInterface {
    void HandleMultiTouch (FTouch[] touches);
}

public static class FSoundManager {
    public static void PlaySound (string soundName) {
        Console.WriteLine("sound: " + soundName);
    }
}

public static class RXMath {
    // Goes from 0 to 1 and back to 0 as value runs over length.
    public static float PingPong (float value, float length) {
        float t = value % length / length * 2;
        return t <= 1 ? t : 2 - t;
    }
}
