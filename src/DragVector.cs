/*
 * Reports the direction of the current drag. newPosition holds the latest pointer spot, and
 * oldPosition chases it every frame at a speed that would cross the screen in TimeMoveHorizontal
 * or TimeMoveVertical seconds. The IsLeft, IsRight, IsUp and IsDown flags read the sign of the gap
 * between the two, so a flag stays true only until the chase catches up. Pointer down and pointer
 * up both close the gap.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragVector : MonoBehaviour, IPointerDownHandler,
    IDragHandler, IPointerUpHandler
{
    private Vector2 oldPosition;
    private Vector2 newPosition;

    private float horizontalSpeed;
    private float verticalSpeed;

    public float TimeMoveHorizontal = 2;
    public float TimeMoveVertical = 2;

    private Vector2 Vector
    {
        get
        {
            return newPosition - oldPosition;
        }
    }

    public bool IsLeft
    {
        get
        {
            return Vector.x < 0;
        }
    }

    public bool IsRight
    {
        get
        {
            return Vector.x > 0;
        }
    }

    public bool IsUp
    {
        get
        {
            return Vector.y > 0;
        }
    }

    public bool IsDown
    {
        get
        {
            return Vector.y < 0;
        }
    }

    void Awake()
    {
        // Speed is in pixels per second: a 1080-pixel-wide screen with TimeMoveHorizontal 2 gives
        // 540 px/s. It is computed once, in Awake.
        horizontalSpeed = Screen.width / TimeMoveHorizontal;
        verticalSpeed = Screen.height / TimeMoveVertical;
    }

    void Update()
    {
        Follow(ref oldPosition.x, newPosition.x, horizontalSpeed);
        Follow(ref oldPosition.y, newPosition.y, verticalSpeed);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        newPosition = eventData.pressPosition;
        oldPosition = newPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        newPosition = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Closing the gap at release makes every direction flag false.
        oldPosition = newPosition;
    }

    /// <summary>
    /// Steps value toward target by speed times deltaTime and clamps it so it never passes the
    /// target. Equal values are left unchanged.
    /// </summary>
    private void Follow(ref float value, float target, float speed)
    {
        if (value < target)
        {
            value += speed * Time.deltaTime;
            if (value > target) value = target;
        }
        else if (value > target)
        {
            value -= speed * Time.deltaTime;
            if (value < target) value = target;
        }
    }
}
