/*
 * A scrollable GUI list of named items inside bounds. Update watches the left mouse button: a
 * press that starts inside bounds becomes a scroll once it moves more than 5 pixels, and the
 * scroll shifts position. Paint lays the items out along one axis, offset by position, and calls
 * paint for each item. It calls actions on a click only when no scroll is under way.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class PrankList {
    
    private Rect bounds;
    
    private float position;
    
    private Vector2 itemSize;
    
    private float itemGap = 5.0f;
    
    private Rect frameBounds;
    
    private string[] items;
    
    private ICallable paint;
    
    private ICallable actions;
    
    private bool horizontal;
    
    private float lastPos = -1;
    
    private bool trigger = true;
    
    private bool active;
    
    private bool scrolling;
    
    public PrankList(Rect bounds, Vector2 itemSize, string[] items, ICallable paint, ICallable actions, bool horizontal) {
        this.bounds = bounds;
        this.frameBounds = new Rect(0, Screen.height * 0.6f, Screen.width, Screen.height * 0.15f);
        this.itemSize = itemSize;
        this.items = items;
        this.paint = paint;
        this.actions = actions;
        this.horizontal = horizontal;
    }
    
    public virtual void Update() {
        bool button = Input.GetMouseButton(0);
        float mouseX = Input.mousePosition.x;
        // Mouse y counts from the bottom of the screen, so it is flipped to match the top-down GUI
        // coordinates of bounds.
        float mouseY = Screen.height - Input.mousePosition.y;
        if (button) {
            float p = !horizontal ? mouseY : mouseX;
            float size = !horizontal ? itemSize.y : itemSize.x;
            float d = !horizontal ? bounds.height : bounds.width;
            if (trigger) {
                this.active = mouseX >= bounds.xMin && mouseX < bounds.xMax && mouseY >= bounds.yMin && mouseY < bounds.yMax;
                this.lastPos = p;
                this.trigger = false;
            } else if (active) {
                float delta = p - lastPos;
                if (scrolling) {
                    this.position += delta;
                    // Limits position to between minus the overflow and 0. For example, 10 items
                    // of height 40 with a gap of 5 span 450, so in a 300-high list position ranges
                    // from -150 to 0.
                    this.position = Mathf.Clamp(position, -Mathf.Max(((size + itemGap) * items.Length) - d, 0), 0);
                    this.lastPos = p;
                } else if (!(Mathf.Abs(delta) <= 5)) this.scrolling = true;
            }
        } else {
            this.trigger = true;
            this.active = false;
            this.scrolling = false;
        }
    }
    
    public virtual void Paint() {
        GUI.BeginGroup(bounds);
        for (int i = 0; i < items.Length; i++) {
            Rect itemBounds = new Rect(0, 0, itemSize.x, itemSize.y);
            if (horizontal) itemBounds.x = (i * (itemSize.x + itemGap)) + position; else itemBounds.y = (i * (itemSize.y + itemGap)) + position;
            // While scrolling, items are drawn as inert boxes, so ending a drag does not fire a
            // click.
            if (scrolling) GUI.Box(itemBounds, string.Empty, GUIStyle.none); else if (GUI.Button(itemBounds, string.Empty, GUIStyle.none)) actions.Call(new object[]{i, items[i]});
            paint.Call(new object[]{i, items[i], itemBounds});
        }
        GUI.EndGroup();
    }
    
    public virtual bool IsHit(int x, int y) {
        return x >= bounds.xMin && x < bounds.xMax && y >= bounds.yMin && y < bounds.yMax;
    }
}
