/*
 * Drives one circle. While it holds control, it reads its side's axes and split keys and moves
 * through the rigidbody, and its size and speed follow curves of the distance it has travelled. A
 * split through ChangeActive brings out a hidden circle of the same side at this position, halves
 * this circle's growth to share it, and passes control to the new circle. On touching a larger
 * circle of the other side, it adds its own size to that circle as bonus, hides itself, flags the
 * Manager so the split keys can pick a new controlled circle, and asks the Manager to check for a
 * winner.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    /// <summary>
    /// Cap on active circles across both sides together; splits stop once it is reached.
    /// </summary>
    public int maxCircleAmount = 7;
    public float currentSpeed;

    public float h;
    public float v;

    public Sprite[] idle;
    public Sprite[] action;

    public float speedDecrease;

    /// <summary>
    /// Distance moved so far, clamped at 69 in FixedUpdate; it feeds both curves and is halved on
    /// each split.
    /// </summary>
    public float distanceTraveled;

    public AudioClip[] splitList;
    public AudioClip[] growList;
    public AudioClip[] switchList;

    public Vector3 size;

    private GameObject spriteObject;
    private Vector3 previousFramePos;

    public AnimationCurve sizeCurve;
    public AnimationCurve speedCurve;

    public GameObject player1;
    public GameObject player2;
    private Vector3 previousFrameVelocity;

    private Rigidbody rb;

    /// <summary>
    /// Whether this circle takes input; RestartGame sets it on the first circle of each side and
    /// ChangeActive moves it.
    /// </summary>
    public bool active;

    /// <summary>
    /// One-based circle number from Manager.RestartGame, used minus one as an index into the sprite
    /// arrays and the Manager's lists.
    /// </summary>
    public int circleObject;

    public Manager manager;

    /// <summary>
    /// Size gained by absorbing others, added on top of the curve value.
    /// </summary>
    public float bonusSize;

    private AudioSource audio;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        audio = GetComponent<AudioSource>();
        // Needs an object named Manager in the scene.
        manager = GameObject.Find("Manager").GetComponent<Manager>();
        spriteObject = transform.GetChild(0).gameObject;
        previousFramePos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Input is cleared each frame, so circles without control stop and show their idle sprite.
        h = 0;
        v = 0;

        currentSpeed = speedCurve.Evaluate(distanceTraveled);

        // Scale is rebuilt every frame from the curve plus the bonus, so changes to
        // distanceTraveled or bonusSize show on the next frame.
        float calcSize = sizeCurve.Evaluate(distanceTraveled) + bonusSize;

        size = new Vector3(calcSize, calcSize, calcSize);
        transform.localScale = size;

        if (active == true && manager.paused == false)
        {
            if (tag == "Player1")
            {
                h = Input.GetAxis("Horizontal1");
                v = Input.GetAxis("Vertical1");

                if (Input.GetButtonDown("SplitY") ||
                    Input.GetButtonDown("SplitU") ||
                    Input.GetButtonDown("SplitI") ||
                    Input.GetButtonDown("SplitH") ||
                    Input.GetButtonDown("SplitJ") ||
                    Input.GetButtonDown("SplitK"))
                {
                    // Input.inputString holds the character typed this frame and picks the target
                    // circle.
                    ChangeActive(circleObject, Input.inputString, tag);
                }
            }
            else if (tag == "Player2")
            {
                h = Input.GetAxis("Horizontal2");
                v = Input.GetAxis("Vertical2");

                if (Input.GetButtonDown("Split1") ||
                    Input.GetButtonDown("Split2") ||
                    Input.GetButtonDown("Split3") ||
                    Input.GetButtonDown("Split4") ||
                    Input.GetButtonDown("Split5") ||
                    Input.GetButtonDown("Split6"))
                {
                    ChangeActive(circleObject, Input.inputString, tag);
                }
            }
        }

        // Swaps between the idle and action sprites only when the shown one differs; circleObject
        // must be between 1 and the array lengths.
        if (Mathf.Approximately(Mathf.Abs(h) + Mathf.Abs(v), 0) == true && spriteObject.GetComponent<SpriteRenderer>().sprite != idle[circleObject - 1])
            spriteObject.GetComponent<SpriteRenderer>().sprite = idle[circleObject - 1];
        else if (Mathf.Approximately(Mathf.Abs(h) + Mathf.Abs(v), 0) == false && spriteObject.GetComponent<SpriteRenderer>().sprite != action[circleObject - 1])
            spriteObject.GetComponent<SpriteRenderer>().sprite = action[circleObject - 1];
    }

    /// <summary>
    /// Maps the typed key to a circle number, then either splits into a hidden circle with that
    /// number or hands control to it. Example with a cap of 7: with 6 circles active in total, a
    /// hidden target is shown and takes control; with 7 active, only a target that is already
    /// active gets control, with the switch sound.
    /// </summary>
    public void ChangeActive(int activeCircle, string button, string player)
    {
        int newActive = 1;

        switch (button)
        {
            case "y":
                newActive = 4;
                break;
            case "u":
                newActive = 3;
                break;
            case "i":
                newActive = 5;
                break;
            case "h":
                newActive = 1;
                break;
            case "j":
                newActive = 6;
                break;
            case "k":
                newActive = 2;
                break;
            case "1":
                newActive = 1;
                break;
            case "2":
                newActive = 2;
                break;
            case "3":
                newActive = 3;
                break;
            case "4":
                newActive = 4;
                break;
            case "5":
                newActive = 5;
                break;
            case "6":
                newActive = 6;
                break;
        }

        if (activeCircle != newActive)
        {
            // Starts from the first side's list and is replaced by the second side's list when
            // player names that side.
            GameObject newCircle = manager.circlesPlayer1[newActive - 1];
            if (player == "Player1")
                newCircle = manager.circlesPlayer1[newActive - 1];
            else if (player == "Player2")
                newCircle = manager.circlesPlayer2[newActive - 1];

            // The tag search counts only active circles, so hidden reserves do not count toward
            // the cap.
            int player1Counter = GameObject.FindGameObjectsWithTag("Player1").Length;
            int player2Counter = GameObject.FindGameObjectsWithTag("Player2").Length;
            int allPlayers = player1Counter + player2Counter;

            if (newCircle.activeSelf == false && allPlayers < maxCircleAmount)
            {
                newCircle.SetActive(true);
                // Range(0, 4) gives indexes 0 to 3, so splitList needs at least four clips; the
                // same holds for switchList and growList.
                audio.PlayOneShot(splitList[UnityEngine.Random.Range(0, 4)], 1f);
                newCircle.transform.position = transform.position;
                // Resetting the new circle's previous position stops its jump to this spot being
                // counted as distance travelled.
                newCircle.GetComponent<Movement>().previousFramePos = transform.position;
                // Halves this circle's value and gives the same half to the new one: a bonus of 2
                // and a distance of 40 become 1 and 20 on both circles, so both shrink.
                newCircle.GetComponent<Movement>().bonusSize = bonusSize /= 2;
                newCircle.GetComponent<Movement>().distanceTraveled = distanceTraveled /= 2;
            }

            // Below the cap, control moves whether the target was just shown or was already
            // active.
            if (allPlayers < maxCircleAmount)
            {
                active = false;
                newCircle.GetComponent<Movement>().active = true;
            }
            else if (newCircle.activeSelf == true)
            {
                active = false;
                audio.PlayOneShot(switchList[UnityEngine.Random.Range(0, 4)], 1f);
                newCircle.GetComponent<Movement>().active = true;
            }
        }
    }

    /// <summary>
    /// Velocity is zeroed every physics step so collisions leave no drift and only MovePosition
    /// moves the circle.
    /// </summary>
    void FixedUpdate()
    {
        rb.velocity = new Vector3(0, 0, 0);

        Vector3 movement = new Vector3(h, v, 0f);

        if (h != 0 || v != 0)
        {
            // Scales diagonal input to length one: h = 1 and v = 1 give magnitude 1.41 and factor
            // 0.707, so the move is (0.707, 0.707) and diagonal speed matches straight speed.
            if (movement.magnitude > 1)
            {
                float factor = Mathf.Sqrt(1 / ((h * h) + (v * v)));
                movement *= factor;
            }
        }

        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so each step moves
        // currentSpeed times that step.
        rb.MovePosition(transform.position + movement * currentSpeed * Time.deltaTime);

        // Distance is measured from the last step's position, so any movement, including pushes,
        // counts toward growth.
        distanceTraveled += Vector3.Distance(previousFramePos, transform.position);
        if (distanceTraveled > 69f)
            distanceTraveled = 69;
        previousFramePos = transform.position;
    }

    void OnCollisionEnter(Collision c)
    {
        if (tag == "Player1")
        {
            // The other circle must be strictly larger, so circles of equal size bounce off and
            // neither is absorbed.
            if (c.gameObject.tag == "Player2" && c.gameObject.GetComponent<Movement>().size.x > size.x)
            {
                // ADD A BONUSSIZE TO THE BIGGER PLAYER
                c.gameObject.GetComponent<Movement>().bonusSize += size.x;

                if (gameObject.activeSelf == true)
                {
                    // Flags the Manager so this side's split keys can pick a new controlled
                    // circle, since this one may have held control.
                    manager.player1NoActive = true;
                }

                c.gameObject.GetComponent<AudioSource>().PlayOneShot(growList[UnityEngine.Random.Range(0, 4)], 1f);

                // Hidden before CheckWinstate so the tag search no longer counts this circle.
                gameObject.SetActive(false);
                
                manager.CheckWinstate();
            }
        }
        else if (tag == "Player2")
        {
            if (c.gameObject.tag == "Player1" && c.gameObject.GetComponent<Movement>().size.x > size.x)
            {
                // ADD A BONUSSIZE TO THE BIGGER PLAYER
                c.gameObject.GetComponent<Movement>().bonusSize += size.x;

                if (gameObject.activeSelf == true)
                {
                    manager.player2NoActive = true;
                }

                c.gameObject.GetComponent<AudioSource>().PlayOneShot(growList[UnityEngine.Random.Range(0, 4)], 1f);

                gameObject.SetActive(false);
                
                manager.CheckWinstate();
            }
        }
    }

    void OnCollisionExit(Collision c)
    {
        // Clears any velocity left by the collision.
        rb.velocity = new Vector3(0, 0, 0);
    }
}
