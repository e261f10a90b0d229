// Stand-in for Futile's display tree (FNode, FContainer, FStage): position, scale and rotation
// really compose from node to stage; nothing is drawn. Touch and update handlers are live only
// while their node is on the stage.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FNode {
    // Properties, so that a tween can move any of them by name.
    public float x { get; set; }
    public float y { get; set; }
    public float scale { get; set; } = 1;
    // Degrees, clockwise.
    public float rotation { get; set; }
    internal FContainer container;

    internal Action update;
    internal bool singleTouch, multiTouch;

    public void SetPosition (Vector2 position) {
        x = position.x;
        y = position.y;
    }

    public Vector2 LocalToGlobal (Vector2 point) {
        double angle = -rotation * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
        Vector2 inContainer = new Vector2(x + scale * (float)(point.x * cos - point.y * sin), y + scale * (float)(point.x * sin + point.y * cos));
        return container == null ? inContainer : container.LocalToGlobal(inContainer);
    }

    public Vector2 GlobalToLocal (Vector2 point) {
        if (container != null) point = container.GlobalToLocal(point);
        double angle = rotation * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
        float dx = (point.x - x) / scale, dy = (point.y - y) / scale;
        return new Vector2((float)(dx * cos - dy * sin), (float)(dx * sin + dy * cos));
    }

    public void RemoveFromContainer () {
        if (container != null) container.RemoveChild(this);
    }

    public void ListenForUpdate (Action handler) {
        update += handler;
    }

    // The stand-in's screen never changes size, so no resize handler is ever called.
    public void ListenForResize (Action<bool> handler) { }

    public void EnableSingleTouch () {
        singleTouch = true;
    }

    public void DisableSingleTouch () {
        singleTouch = false;
    }

    public void EnableMultiTouch () {
        multiTouch = true;
    }

    public virtual void Start () { }

    public virtual bool HandleSingleTouchBegan (FTouch touch) => false;

    public virtual void HandleSingleTouchEnded (FTouch touch) { }

    public virtual void HandleMultiTouch (FTouch[] touches) { }

    internal bool isOnStage {
        get {
            FNode node = this;
            while (node.container != null) node = node.container;
            return node == Futile.stage;
        }
    }
}

public class FContainer : FNode {
    internal readonly List<FNode> children = new List<FNode>();

    // Adding a child that is already here puts it on top.
    public void AddChild (FNode node) {
        node.RemoveFromContainer();
        children.Add(node);
        node.container = this;
    }

    public void RemoveChild (FNode node) {
        if (children.Remove(node)) node.container = null;
    }

    // Every node below this one, in the order they are drawn: the last is on top.
    internal void Collect (List<FNode> nodes) {
        foreach (FNode child in children) {
            nodes.Add(child);
            if (child is FContainer container) container.Collect(nodes);
        }
    }
}

public class FStage : FContainer { }
