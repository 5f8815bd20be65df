/*
 * Stretches a sprite from one point to another: it sits at from, rotates its right axis onto the
 * line, and takes a width of twice (length + offset), never less than minLengh.
 */
using UnityEngine;

public class Hander : MonoBehaviour
{
    public float minLengh;
    public float offset;
    public SpriteRenderer sRender;
    public void SetPoint(Vector3 from, Vector3 to)
    {
        transform.position = from;
        Vector3 line = to - from;
        float width = (line.magnitude + offset)*2;
        if (width < minLengh)
        {
            width = minLengh;
        }
        sRender.size = new Vector2(width, sRender.size.y);
        transform.rotation = Quaternion.FromToRotation(Vector2.right, line);

    }
}
