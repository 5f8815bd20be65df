using UnityEngine;

public class Hander : MonoBehaviour
{
    public float minLengh;
    public float offset;
    public SpriteRenderer sRender;
    /// <summary>
    /// Sprite is drawn from the hand point; width is doubled, apparently for a centered pivot, and
    /// never below minLengh.
    /// </summary>
    public void SetPoint(Vector3 form, Vector3 to)
    {
        transform.position = form;
        Vector3 lineAs = to - form;
        float mm = (lineAs.magnitude + offset)*2;
        if (mm < minLengh)
        {
            mm = minLengh;
        }
        sRender.size = new Vector2(mm , sRender.size.y);
        // Rotates the sprite's right axis onto the hand-to-target line.
        transform.rotation = Quaternion.FromToRotation(Vector2.right, lineAs);

    }
}
