/*
 * Turns pointer drags into spin of a target object, with friction, a score and a stop rule.
 * Pointer down and up set isMouseDown, and while it is set each Update calls OnMouseMove, which
 * turns this frame's drag into a signed inPutSpeed. Update then folds that into speed, clamps and
 * slows it, rotates the target by speed degrees, adds the absolute speed to the score and plays a
 * click per 120 degrees. canInput starts false and OnGameBegin sets it, so drags do nothing before
 * that call; ForceStopGame ends a game at once without firing onSprinnerStop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpinnerControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool autoOver = true;
    public bool canInput = false;
    public bool isGameStart = false;
    private bool isGameOver = false;

    /// <summary>
    /// onSprinnerStart fires on the first frame with non-zero speed, onSprinnerUpdate fires every
    /// unpaused frame with speed, onSprinnerStop fires with 1 when the spinner has rested, and
    /// onScoreChange fires with the running total.
    /// </summary>
    public UserDelegate onSprinnerStart = new UserDelegate();
    public UserDelegate onSprinnerUpdate = new UserDelegate();
    public UserDelegate onSprinnerStop = new UserDelegate();
    public UserDelegate onScoreChange = new UserDelegate();

    private Vector3 screenOffset;

    public GameObject target;

    /// <summary>
    /// Counts consecutive frames at rest; a count above 25 ends the game.
    /// </summary>
    private int endCount;
    private float clickBucket;

    /// <summary>
    /// Degrees of z rotation per frame; positive values come from counterclockwise drags, as chosen
    /// in OnMouseMove.
    /// </summary>
    private float speed;
    public float maxSpeed = 60f;
    public float resistance = 0.05f;
    private float totleRotate;

    public bool isMouseDown = false;
    /// <summary>
    /// Drag impulse set by OnMouseMove and cleared in Update once applied.
    /// </summary>
    private float inPutSpeed;
    private Vector3 lastPoint;
    private Vector3 currentPoint;
    private Vector3 offSet;
    private Vector3 mouse;
    private float dir;


    public void OnGameBegin()
    {
        totleRotate = 0;
        clickBucket = 0;

        speed = 0f;
        endCount = 0;
        isGameStart = false;
        isGameOver = false;
        canInput = true;
    }

    public void ForceStopGame()
    {
        speed = 0f;

        isGameStart = false;
        isGameOver = true;
        isMouseDown = false;
    }

    // Use this for initialization
    void Start()
    {
        // Screen centre, taken once, so that pointer positions can be split into quadrants around
        // it.
        screenOffset = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        // A paused game skips physics, events and input folding alike.
        if (Time.timeScale == 0)
            return;

        // isGameOver blocks this start event after a stop until OnGameBegin clears it.
        if (speed != 0 && !isGameStart && !isGameOver)
        {
            onSprinnerStart.ExecuteCalls();
            isGameStart = true;
        }

        if (isMouseDown)
            OnMouseMove();

        if (inPutSpeed != 0)
        {
            // In the same direction, speed rises to at least twice the drag: speed 10 with input 8
            // becomes 16, and with input 3 it stays 10. In the opposite direction or at rest
            // (product 0), half the drag is added: 10 with -8 becomes 6, and 0 with 8 becomes 4.
            if (speed * inPutSpeed > 0)
            {
                if (inPutSpeed > 0)
                    speed = Mathf.Max(speed, inPutSpeed * 2);
                else
                    speed = Mathf.Min(speed, inPutSpeed * 2);
            }
            else
            {
                speed += inPutSpeed / 2;
            }
            inPutSpeed = 0f;
        }
        if (speed > maxSpeed)
        {
            speed = maxSpeed;
        }
        if (speed < -maxSpeed)
        {
            speed = -maxSpeed;
        }

        // Friction is applied per frame, doubled above 15, and snaps speed to 0 rather than
        // crossing it. With the defaults, speed 60 takes about 450 frames to reach 15 and about
        // 300 more to stop.
        if (Mathf.Abs(speed) > 15f)
        {
            if (speed > 0)
            {
                if (speed - resistance * 2 > 0)
                {
                    speed -= resistance * 2;
                }
                else
                {
                    speed = 0;
                }
            }
            else if (speed < 0)
            {
                if (speed + resistance * 2 < 0)
                {
                    speed += resistance * 2;
                }
                else
                {
                    speed = 0;
                }
            }
        }
        else
        {
            if (speed > 0)
            {
                if (speed - resistance > 0)
                {
                    speed -= resistance;
                }
                else
                {
                    speed = 0;
                }
            }
            else if (speed < 0)
            {
                if (speed + resistance < 0)
                {
                    speed += resistance;
                }
                else
                {
                    speed = 0;
                }
            }
        }

        onSprinnerUpdate.ExecuteCalls(speed);

        if (target != null)
            target.transform.Rotate(Vector3.forward * speed);

        // Holding the pointer while input is allowed resets the count, so a held spinner does not
        // end the game. Otherwise 26 consecutive frames at exactly 0 fire onSprinnerStop once.
        if (speed == 0 && !isGameOver && isGameStart && autoOver)
        {
            if (!isMouseDown || !canInput)
            {
                endCount++;
                if (endCount > 25)
                {
                    isGameOver = true;
                    onSprinnerStop.ExecuteCalls(1);
                }
            }
            else
            {
                endCount = 0;
            }
        }
        else
        {
            endCount = 0;
        }

        if (isGameStart)
        {
            // The score is the total degrees turned in either direction.
            totleRotate += Mathf.Abs(speed);
            onScoreChange.ExecuteCalls(totleRotate);
        }

        // One click per 120 degrees of accumulated rotation. clickBucket holds the last bucket
        // that clicked. pitch runs from 1 at rest to 3 at speed 50 (25 gives 2) and stays at 3
        // above 50.
        if (clickBucket != (int)(totleRotate / 120f))
        {
            float pitch = 1f;
            if (Mathf.Abs(speed) > 50f)
            {
                pitch = 3;
            }
            else
            {
                pitch = 1 + (Mathf.Abs(speed) / 25f);
            }

            SoundManager.Instance.PlaySound("button_normal", pitch);

            clickBucket = (int)(totleRotate / 120f);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isMouseDown = true;
        // Starts the drag measurement at the press point rather than where the last drag ended.
        lastPoint = Input.mousePosition;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isMouseDown = false;
    }

    /// <summary>
    /// Picks dir from the pointer's quadrant around the screen centre and the signs of this frame's
    /// movement: +1 when the drag goes counterclockwise around the centre and -1 when it goes
    /// clockwise. When the two axes disagree, the larger component decides. For example, in the
    /// top-right quadrant, moving left 5 and down 3 gives +1, while moving left 3 and down 5 gives
    /// -1. Every quadrant and sign case assigns dir.
    /// </summary>
    void OnMouseMove()
    {
        if (!canInput)
            return;

        currentPoint = Input.mousePosition;

        mouse = currentPoint - screenOffset;
        offSet = currentPoint - lastPoint;

        if (mouse.x >= 0 && mouse.y >= 0)
        {
            if (offSet.x < 0 && offSet.y >= 0)
            {
                dir = 1f;
            }
            else if (offSet.x < 0 && offSet.y < 0)
            {
                if (Mathf.Abs(offSet.x) >= Mathf.Abs(offSet.y))
                {
                    dir = 1f;
                }
                else
                {
                    dir = -1f;
                }
            }
            else if (offSet.x >= 0 && offSet.y >= 0)
            {
                if (Mathf.Abs(offSet.x) >= Mathf.Abs(offSet.y))
                {
                    dir = -1f;
                }
                else
                {
                    dir = 1f;
                }
            }
            else if (offSet.x >= 0 && offSet.y < 0)
            {
                dir = -1f;
            }
        }
        else if (mouse.x >= 0 && mouse.y < 0)
        {
            if (offSet.x < 0 && offSet.y >= 0)
            {
                if (Mathf.Abs(offSet.x) >= Mathf.Abs(offSet.y))
                {
                    dir = -1f;
                }
                else
                {
                    dir = 1f;
                }
            }
            else if (offSet.x < 0 && offSet.y < 0)
            {
                dir = -1f;
            }
            else if (offSet.x >= 0 && offSet.y >= 0)
            {
                dir = 1f;
            }
            else if (offSet.x >= 0 && offSet.y < 0)
            {
                if (Mathf.Abs(offSet.x) >= Mathf.Abs(offSet.y))
                {
                    dir = 1f;
                }
                else
                {
                    dir = -1f;
                }
            }
        }
        else if (mouse.x < 0 && mouse.y < 0)
        {
            if (offSet.x < 0 && offSet.y >= 0)
            {
                dir = -1f;
            }
            else if (offSet.x < 0 && offSet.y < 0)
            {
                if (Mathf.Abs(offSet.x) >= Mathf.Abs(offSet.y))
                {
                    dir = -1f;
                }
                else
                {
                    dir = 1f;
                }
            }
            else if (offSet.x >= 0 && offSet.y >= 0)
            {
                if (Mathf.Abs(offSet.x) >= Mathf.Abs(offSet.y))
                {
                    dir = 1f;
                }
                else
                {
                    dir = -1f;
                }
            }
            else if (offSet.x >= 0 && offSet.y < 0)
            {
                dir = 1f;
            }
        }
        else if (mouse.x < 0 && mouse.y >= 0)
        {
            if (offSet.x < 0 && offSet.y >= 0)
            {
                if (Mathf.Abs(offSet.x) >= Mathf.Abs(offSet.y))
                {
                    dir = 1f;
                }
                else
                {
                    dir = -1f;
                }
            }
            else if (offSet.x < 0 && offSet.y < 0)
            {
                dir = 1f;
            }
            else if (offSet.x >= 0 && offSet.y >= 0)
            {
                dir = -1f;
            }
            else if (offSet.x >= 0 && offSet.y < 0)
            {
                if (Mathf.Abs(offSet.x) >= Mathf.Abs(offSet.y))
                {
                    dir = -1f;
                }
                else
                {
                    dir = 1f;
                }
            }
        }
        // The magnitude is a tenth of the pixel distance moved, so a 40 pixel drag gives 4; a
        // motionless frame gives 0, which Update ignores.
        inPutSpeed = Vector3.Distance(currentPoint, lastPoint) * dir * 0.1f;
        lastPoint = currentPoint;
    }
}
