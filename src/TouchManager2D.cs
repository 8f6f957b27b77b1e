/*
 * Gathers each frame's input into a shared static array of up to 10 TouchStruct entries; update
 * rebuilds it from index 0 on every call, and touchAmount counts the valid entries. On Android and
 * iPhone each Unity touch is copied. On any other platform the left mouse button becomes one touch
 * with finger ID 0. The lookup and area-test methods read only entries below touchAmount, except
 * isTouchInside, which takes an index from getFirstTouchId or getTouchIdWithFingerId; indices hold
 * only until the next update.
 */
using UnityEngine;

public class TouchManager2D
{
    public static int touchAmount = 0;

    /// <summary>
    /// Entries at and beyond touchAmount keep old data from earlier frames.
    /// </summary>
    public static TouchStruct[] touches = new TouchStruct[10];

    /// <summary>
    /// Mouse position from the previous update, used for the drag delta.
    /// </summary>
    public static Vector2 mouseOldPos = new Vector2();

    public static void update()
    {
        // Resetting the count, not the array, is what clears last frame's touches.
        touchAmount = 0;

        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            int count = Input.touchCount;

            for (int i = 0; i < count; i++)
            {
                Touch touch = Input.GetTouch(i);
                Vector2 deltaPos = touch.deltaPosition;

                float deltaTime = touch.deltaTime;

                if (deltaTime != 0)
                {
                    // Rescales the touch's delta, measured over touch.deltaTime, to this frame's
                    // length: 10 pixels over 0.032 s in a 0.016 s frame becomes 5. A zero
                    // touch.deltaTime leaves the delta unchanged.
                    deltaPos *= Time.deltaTime / deltaTime;
                }

                addTouch(touch.position, deltaPos, touch.fingerId, touch.phase);
            }
        }
        else
        {
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            if (Input.GetMouseButtonDown(0))
            {
                // A press has no delta; mouseOldPos is set below, so the first drag frame measures
                // from here.
                addTouch(Input.mousePosition, Vector3.zero, 0, TouchPhase.Began);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                addTouch(Input.mousePosition, mousePos - mouseOldPos, 0, TouchPhase.Ended);
            }
            else if (Input.GetMouseButton(0))
            {
                Vector3 deltaPos = (mousePos - mouseOldPos);

                // While the button is held, the touch is Moved if the mouse has moved since the
                // last update, otherwise Stationary.
                if (deltaPos != Vector3.zero)
                {
                    addTouch(mousePos, deltaPos, 0, TouchPhase.Moved);
                }
                else
                {
                    addTouch(mousePos, deltaPos, 0, TouchPhase.Stationary);
                }
            }

            // Updated on every update, even with no button held.
            mouseOldPos = mousePos;
        }
    }

    //
    //TOUCHES STARTS HERE
    //
    private static void addTouch(Vector2 pos, Vector2 deltaPos, int fingerId, TouchPhase phase)
    {
        int id = getFreeTouchId();

        if (id >= 0)
        {
            touches[id].position = pos;
            touches[id].deltaPosition = deltaPos;
            touches[id].fingerId = fingerId;
            touches[id].phase = phase;
            touches[id].wasConsumed = false;

            touchAmount++;
        }
    }

    private static int getFreeTouchId()
    {
        // Slots fill in order, so the next free one is the count; when all 10 are used, the new
        // touch is dropped.
        if (touchAmount >= touches.Length)
        {
            return -1;
        }

        return touchAmount;
    }

    public static int getFirstTouchId(TouchPhase phase)
    {
        for (int i = 0; i < touchAmount; i++)
        {
            if (touches[i].phase == phase)
            {
                return i;
            }
        }
        return -1;
    }

    public static int getTouchIdWithFingerId(int fingerId)
    {
        for (int i = 0; i < touchAmount; i++)
        {
            if (touches[i].fingerId == fingerId)
            {
                return i;
            }
        }
        return -1;
    }

    ////////////////////////
    //UTILITIES:

    public static bool isAnyTouchInsideWithPhase(TouchPhase phase, float x, float y, float width, float height)
    {
        for (int i = 0; i < touchAmount; i++)
        {
            if (touches[i].phase == phase)
            {
                float touchPosX = touches[i].position.x;
                float touchPosY = touches[i].position.y;

                // The strict comparisons exclude the edges; x, y is the corner with the smallest
                // coordinates.
                if (touchPosX > x && touchPosX < x + width && touchPosY > y && touchPosY < y + height)
                    return true;
            }
        }
        return false;
    }

    public static bool isAnyTouchInsideWithPhase(TouchPhase phase, float x, float y, float radius)
    {
        for (int i = 0; i < touchAmount; i++)
        {
            if (touches[i].phase == phase)
            {
                float offsetX = touches[i].position.x - x;
                float offsetY = touches[i].position.y - y;

                float squaredDistance = offsetX * offsetX + offsetY * offsetY;

                // Comparing squared distances avoids a square root; a touch exactly radius away
                // counts as outside.
                if (squaredDistance < radius * radius)
                    return true;
            }
        }
        return false;
    }

    public static bool isTouchInside(int touchId, Vector2 position, float radius)
    {
        // touchId is not checked against touchAmount, so the caller must pass an index from this
        // frame's lookups.
        Vector2 distance = touches[touchId].position - position;

        float squaredDistance = distance.x * distance.x + distance.y * distance.y;

        if (squaredDistance < radius * radius)
            return true;

        return false;
    }

    public static bool isTouchInside(int touchId, Vector2 position, Vector2 dimensions)
    {
        // Here position is the centre; it is moved to the lower corner before the strict bounds
        // test.
        position.x -= dimensions.x * 0.5f;
        position.y -= dimensions.y * 0.5f;

        float touchPosX = touches[touchId].position.x;
        float touchPosY = touches[touchId].position.y;

        if (touchPosX > position.x && touchPosX < position.x + dimensions.x && touchPosY > position.y && touchPosY < position.y + dimensions.y)
            return true;

        return false;
    }
}
