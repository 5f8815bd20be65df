/*
 * While fire is set and the skeleton is ready, sends the mouse's world point to the hammer. The
 * arm's target follows the hammer head only when the head is more than 0.2 from this object.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public SkeletonMode mode;
    public HammerMovement hammer;
    public bool fire;
    
    public Camera main;
    public Vector2 mouseInWorld;

    void Start()
    {
        mouseInWorld = mode.transform.parent.parent.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (fire && mode.ready)
        {
            InputToMode();
        }
    }

    void InputToMode()
    {
        mouseInWorld = main.ScreenToWorldPoint(Input.mousePosition);

        hammer.SetInput(mouseInWorld);
        if ((hammer.target.position - (Vector2)transform.position).magnitude > 0.2f)
        {
            mode.inputPos = hammer.target.position;
            mode.Setbone();
        }
    }
}
