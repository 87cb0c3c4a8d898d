/*
 * Draws a tinted, rotated texture quad with immediate-mode GL, using one lazily created material
 * from the Custom/GUI shader. PaintTexture draws only during the Repaint event. It centres the
 * quad at (x, y) and rotates each corner with RotatePoint.
 */
using UnityEngine;

[System.Serializable]
public class PrankGUI : MonoBehaviour{
    
    [System.NonSerialized]
    private static Material material;
    
    public static Material GetMaterial() {
        if (!material)
            material = new Material(Shader.Find("Custom/GUI"));
        return material;
    }
    
    /// <summary>
    /// Standard 2D rotation by an angle in radians: (1, 0) rotated by π/2 gives (0, 1).
    /// </summary>
    public static Vector2 RotatePoint(Vector2 p, float angle) {
        float c = Mathf.Cos(angle);
        float s = Mathf.Sin(angle);
        return new Vector2(((p.x * c) - (p.y * s)), ((p.x * s) + (p.y * c)));
    }
    
    public static void PaintTexture(Texture texture, float x, float y, float size, float angle, Color color) {
        if (!Event.current.type.Equals(EventType.Repaint)) return;
        Material material = GetMaterial();
        material.mainTexture = texture;
        material.color = color;
        material.SetPass(0);
        // Half extents scaled by size give the corner offsets. For example, a 64-pixel-wide
        // texture at size 0.5 gets corners at ±16 around the centre.
        float hw = texture.width * 0.5f;
        float hh = texture.height * 0.5f;
        Vector2 c = new Vector2(x, y);
        Vector2 vertex1 = c + RotatePoint(new Vector2(-hw * size, -hh * size), angle);
        Vector2 vertex2 = c + RotatePoint(new Vector2(hw * size, -hh * size), angle);
        Vector2 vertex3 = c + RotatePoint(new Vector2(hw * size, hh * size), angle);
        Vector2 vertex4 = c + RotatePoint(new Vector2(-hw * size, hh * size), angle);
        GL.Begin(GL.QUADS);
        GL.TexCoord2(0, 0);
        GL.Vertex3(vertex1.x, vertex1.y, 0);
        GL.TexCoord2(1, 0);
        GL.Vertex3(vertex2.x, vertex2.y, 0);
        GL.TexCoord2(1, 1);
        GL.Vertex3(vertex3.x, vertex3.y, 0);
        GL.TexCoord2(0, 1);
        GL.Vertex3(vertex4.x, vertex4.y, 0);
        GL.End();
    }
}
