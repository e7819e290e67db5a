/*
 * A spinner that turns at a fixed speed each frame while taps push its Rigidbody2D upward. Ready
 * must run first, since it fetches the body, turns gravity off and recentres the object. The first
 * tap then starts the game with gravity on, and touching an object tagged "Buttom" ends it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpinnerControlRotateSelf : MonoBehaviour,IPointerDownHandler
{
    private Vector2 forceDir = new Vector2(0, 1);

    public UserDelegate onScoreChange = new UserDelegate();
    public UserDelegate onGameStart = new UserDelegate();
    public UserDelegate onGameOver = new UserDelegate();

    private long totleRotate;

    private bool gameStart = false;

    public float speed = 40f;
    private Rigidbody2D _rigidbody2D;

    private float clickBucket;


    public void Ready()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _rigidbody2D.gravityScale = 0;
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        _rigidbody2D.velocity = Vector2.zero;

        totleRotate = 0;
    }

    public void StartGame()
    {
        _rigidbody2D.gravityScale = 1;
        _rigidbody2D.useAutoMass = true;
        gameStart = true;
        onGameStart.ExecuteCalls();
    }

    // Update is called once per frame
    void Update ()
    {
        if (Time.timeScale == 0)
            return;

       transform.Rotate(Vector3.forward * speed);

        if (gameStart)
        {
            // Each frame adds speed with ±10% jitter, truncated, so speed 40 adds about 36 to 44.
            totleRotate += (long)(speed * UnityEngine.Random.Range(0.9f,1.1f));
            onScoreChange.ExecuteCalls(totleRotate);
        }

        // A click plays every 120 score points; at speed 40 the pitch is 2.6 and a click comes
        // about every third frame.
        if (clickBucket != (int)(totleRotate / 120L))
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

            clickBucket = (int)(totleRotate / 120L);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        forceDir.x = Random.Range(-0.2f, 0.2f);
        // Only a tap after Ready starts a game, with half the push of later taps. After game over,
        // gravity stays on, so taps only push until Ready runs again.
        if (_rigidbody2D.gravityScale == 0 && !gameStart)
        {
            StartGame();

            _rigidbody2D.AddForce(Vector3.Normalize(forceDir) * 1000f);
        }
        else
        {
            _rigidbody2D.AddForce(Vector3.Normalize(forceDir) * 2000f);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag.Equals("Buttom"))
        {
            onGameOver.ExecuteCalls();
            gameStart = false;
        }
    }
}
