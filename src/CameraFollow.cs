/*
 * Each LateUpdate, moves the camera to the target's position, nudged by a speed-scaled offset, at
 * z = -10, then shifts a background layer from the camera's new position. Following must run
 * before SetBG, which reads that position.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public Transform target;
    public float maxSpeed;
    public float maxLenth;
    public Transform bg;
    public float leftBorder;
    public float rightBorder;
    public float speedVertical;
    public float speedHorizontal;
    public float offetHigh;
    public float offsetWidth;


    public void Following()
    {
        Vector2 targetPos = target.position;
        Vector2 mypos = transform.position;
        Vector2 off = targetPos - mypos;
        // Offsets are capped at maxLenth; under 0.3 they become zero, and from 0.3 up to 1 they
        // become length 0.8. A zero vector stays zero when normalized.
        if (off.magnitude > maxLenth)
        {
            off = off.normalized * maxLenth;
        }
        if(off.magnitude < 0.3f)
        {
            off = Vector2.zero;
        }
        if (off.magnitude < 1f)
        {
            off = off.normalized * 0.8f;
        }
        Vector2 move = off / maxLenth * maxSpeed * Time.deltaTime;
        Vector2 posmoved = targetPos + move;
        transform.position = new Vector3(posmoved.x, posmoved.y, -10f);
    }

    void Update()
    {

    }

    private void LateUpdate()
    {
        Following();
        SetBG();
    }

    private void SetBG()
    {
        float height = transform.position.y + offetHigh;
        float width = transform.position.x + offsetWidth;
        float high = height * -speedVertical;
        float hori = width * -speedHorizontal;
        // Example: camera x 10, offsetWidth 0 and speedHorizontal 0.1 give hori -1, which is then
        // clamped to the borders. The vertical value is never clamped.
        if(hori < leftBorder)
        {
            hori = leftBorder;
        }
        if(hori > rightBorder)
        {
            hori = rightBorder;
        }
        bg.transform.localPosition = new Vector3(hori, high, 0);
    }

}
