/*
 * Provides a screen-space handle for editing a piece: a rotate ring around an inner move area, an
 * erase button on one side and a mirror button on the other. setActions chooses which handles
 * exist. Paint draws the enabled ones at x, y and dims the move or rotate graphics to half alpha
 * unless that mode is active. On a press, UpdateMode tests the hit areas in priority order and
 * sets the mode with a sound. The caller reads GetMode and calls ResetMode on release.
 */
using System;
using UnityEngine;

[Serializable]
public class EditorGizmo
{
    private int mirrorMode;

    private float x;

    private float y;

    private float rotation;

    private GizmoModeType mode;

    private bool mirrorPressed;

    private Texture[] mirrorTextures;

    private Texture eraseTexture;

    private Texture outerTexture;

    private Texture innerTextureLeftRight;

    private Texture innerTextureUpDown;

    private float outerRadius;

    private float innerRadius;

    private bool isRemovable;

    private bool isRotatable;

    private bool isMovableY;

    private bool isMovableX;

    private bool isMirrorable;

    private int multiplyer;

    public EditorGizmo(Texture outerTexture, Texture innerTextureUpDown, Texture innerTextureLeftRight, Texture[] mirrorTextures, Texture eraseTexture, float outerRadius, float innerRadius, int multiplyer)
    {
        mode = GizmoModeType.NONE;
        this.outerTexture = outerTexture;
        this.innerTextureUpDown = innerTextureUpDown;
        this.innerTextureLeftRight = innerTextureLeftRight;
        // The radii are scaled here once, so the hit tests use them directly.
        this.outerRadius = outerRadius * multiplyer;
        this.innerRadius = innerRadius * multiplyer;
        this.eraseTexture = eraseTexture;
        this.mirrorTextures = mirrorTextures;
        mirrorMode = 0;
        this.multiplyer = multiplyer;
    }

    public virtual void Paint()
    {
        if (isRotatable)
        {
            PrankGUI.PaintTexture(outerTexture, x, y, 0.85f * multiplyer, rotation, new Color(1, 1, 1, mode != GizmoModeType.ROTATE ? 0.5f : 1f));
        }

        if (isMovableY)
        {
            PrankGUI.PaintTexture(innerTextureUpDown, x, y, 0.85f * multiplyer, 0, new Color(1, 1, 1, mode != GizmoModeType.TRANSLATE ? 0.5f : 1f));
        }

        if (isMovableX)
        {
            PrankGUI.PaintTexture(innerTextureLeftRight, x, y, 0.85f * multiplyer, 0, new Color(1, 1, 1, mode != GizmoModeType.TRANSLATE ? 0.5f : 1f));
        }

        if (isRemovable)
        {
            PrankGUI.PaintTexture(eraseTexture, x, y - outerRadius - 15, 0.85f * multiplyer, 3.15f, new Color(1, 1, 1, 1));
        }

        if (isMirrorable)
        {
            // mirrorTextures is indexed by mirrorMode, which nextMirrorMode cycles from 0 to 4, so
            // the array needs an entry for each mode value used.
            PrankGUI.PaintTexture(mirrorTextures[mirrorMode], x, y + outerRadius + 15, 0.85f * multiplyer, 3.15f, new Color(1, 1, 1, 1));
        }
    }

    public virtual void SetPosition(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public virtual void SetRotation(float angle)
    {
        rotation = angle;
    }

    public virtual bool IsHitInner(float px, float py)
    {
        float dx = x - px;
        float dy = y - py;
        // Comparing squared distances avoids a square root. The test is strict, so a point exactly
        // on the radius misses.
        return dx * dx + dy * dy < innerRadius * innerRadius;
    }

    public virtual bool IsHitOuter(float px, float py)
    {
        float dx = x - px;
        float dy = y - py;
        // The rotate ring is the area inside the outer circle but outside the inner one.
        bool result = dx * dx + dy * dy < outerRadius * outerRadius;
        if (result)
        {
            result = !IsHitInner(px, py);
        }

        return result;
    }

    public virtual bool IsHitErase(float px, float py)
    {
        // The erase box is 50*multiplyer wide, with open edges, and is centred outerRadius +
        // 15*multiplyer from the centre on the negative y side. With multiplyer 2, halfSize is 50
        // and offset is 30.
        int halfSize = 25 * multiplyer;
        int offset = 15 * multiplyer;
        return !(px >= x + halfSize) && !(px <= x - halfSize) && !(py >= y - outerRadius - offset + halfSize) && !(py <= y - outerRadius - offset - halfSize);
    }

    public virtual bool IsHitMirror(float px, float py)
    {
        int halfSize = 25 * multiplyer;
        int offset = 15 * multiplyer;
        return !(px <= x - halfSize) && !(px >= x + halfSize) && !(py <= y + outerRadius + offset - halfSize) && !(py >= y + outerRadius + offset + halfSize);
    }

    public virtual void UpdateMode(float px, float py)
    {
        // A new mode is chosen only from NONE, so a held action cannot change until ResetMode. The
        // inner move area is tested before the ring, and the buttons are tested only when the ring
        // misses.
        if (mode == GizmoModeType.NONE)
        {
            if ((isMovableX || isMovableY) && IsHitInner(px, py))
            {
                mode = GizmoModeType.TRANSLATE;
                SfxClips.instance.PlaySfx(SoundEffect.pieceMoveHold);
                return;
            }

            if (isRotatable && IsHitOuter(px, py))
            {
                mode = GizmoModeType.ROTATE;
                SfxClips.instance.PlaySfx(SoundEffect.pieceRotateHold);
            }
            else if (isRemovable && IsHitErase(px, py))
            {
                mode = GizmoModeType.ERASEPRESSED;
                SfxClips.instance.PlaySfx(SoundEffect.pieceDelete);
            }
            else if (isMirrorable && IsHitMirror(px, py))
            {
                // A mirror press plays no sound here.
                mode = GizmoModeType.MIRRORPRESSED;
            }
        }
    }

    public virtual void ResetMode()
    {
        // Only translate and rotate have release sounds, and every mode returns to NONE.
        if (mode == GizmoModeType.TRANSLATE)
        {
            SfxClips.instance.PlaySfx(SoundEffect.pieceMoveRelease);
        }
        else
        {
            if (mode == GizmoModeType.ROTATE)
            {
                SfxClips.instance.PlaySfx(SoundEffect.pieceRotateHoldRelease);
            }
        }

        mode = GizmoModeType.NONE;
    }

    public virtual GizmoModeType GetMode()
    {
        return mode;
    }

    public virtual void nextMirrorMode()
    {
        // The mode cycles 0, 1, 2, 3, 4 and then back to 0.
        mirrorMode++;
        if (mirrorMode > 4)
        {
            mirrorMode = 0;
        }
    }

    public virtual void ResetMirrors()
    {
        mirrorMode = 0;
    }

    public virtual void setActions(bool movableY, bool movableX, bool rotatable, bool removable, bool mirrorable)
    {
        isMovableY = movableY;
        isMovableX = movableX;
        isRotatable = rotatable;
        isRemovable = removable;
        isMirrorable = mirrorable;
    }

    public virtual void setMirrorMode(int mode)
    {
        mirrorMode = mode;
    }
}
