/*
 * Sets up the game and routes control between circles. On start it spawns every circle prefab for
 * both sides, numbers them from one, and gives control only to the first circle of each side;
 * circles without a start position stay hidden until a split brings them in. Each frame it quits
 * on Esc and unpauses on Space. Once a side has lost a circle, that side's split keys hand control
 * to the circle with the chosen number. When a side has no circles left, it stores the winner's
 * sprite in the static StartScreen.screen and reloads the scene, which then shows it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Prefabs spawned by RestartGame; the prefab at index i becomes circle number i + 1 for that
    /// side.
    /// </summary>
    public GameObject[] player1List;
    public GameObject[] player2List;

    /// <summary>
    /// Spawn points matched to prefabs by index; prefabs past the end of this array spawn hidden.
    /// </summary>
    public Transform[] player1StartPos;
    public Transform[] player2StartPos;

    /// <summary>
    /// Spawned circles in number order, so circle n sits at index n - 1; Movement.ChangeActive
    /// looks up split targets here.
    /// </summary>
    public List<GameObject> circlesPlayer1 = new List<GameObject>();
    public List<GameObject> circlesPlayer2 = new List<GameObject>();

    /// <summary>
    /// Set by Movement when one of this side's circles is absorbed; while true, Update lets the
    /// split keys pick a new controlled circle.
    /// </summary>
    public bool player1NoActive;
    public bool player2NoActive;

    /// <summary>
    /// Starts true so circles ignore input until Space is pressed.
    /// </summary>
    public bool paused = true;

    public AudioClip introEnd;
    public AudioClip inGame;

    public GameObject startScreen;

    public Sprite studentsWin;
    public Sprite teachersWin;
    public Sprite start;
    public static Sprite endScreen;

    void Awake()
    {
        // Fills the shared sprite only when it is null, which is on the first load; after a reload
        // it keeps the win sprite set by CheckWinstate.
        if (StartScreen.screen == null)
        {
            StartScreen.screen = start;
        }
    }

    void Start()
    {
        RestartGame();
    }

    void Update()
    {
        if (Input.GetButtonUp("Esc"))
        {
            Application.Quit();
        }

        // Unpauses, switches the music to the in-game clip and hides the start screen.
        if (Input.GetButtonDown("Space"))
        {
            paused = false;
            GetComponent<AudioSource>().clip = inGame;
            if (GetComponent<AudioSource>().isPlaying == false)
                GetComponent<AudioSource>().Play();
            startScreen.GetComponent<SpriteRenderer>().enabled = false;
        }

        // Lets a side that lost a circle regain control; the character typed this frame maps to a
        // circle number with the same table as Movement.ChangeActive.
        if (player1NoActive == true)
        {
            if (Input.GetButtonDown("SplitY") ||
                Input.GetButtonDown("SplitU") ||
                Input.GetButtonDown("SplitI") ||
                Input.GetButtonDown("SplitH") ||
                Input.GetButtonDown("SplitJ") ||
                Input.GetButtonDown("SplitK"))
            {
                // Stays 1 if the typed character is not in the table, for example an uppercase
                // letter.
                int newActive = 1;

                switch (Input.inputString)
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
                }

                // Only active objects are returned, so a hidden circle with the chosen number is
                // not brought back here.
                var allCircles = GameObject.FindGameObjectsWithTag("Player1");

                for (int i = 0; i < allCircles.Length; i++)
                {
                    if (allCircles[i].GetComponent<Movement>().circleObject == newActive)
                    {
                        allCircles[i].GetComponent<Movement>().active = true;
                    }
                }
            }
        }

        // Same as above for the second side, whose keys 1 to 6 map straight to circle numbers.
        if (player2NoActive == true)
        {
            if (Input.GetButtonDown("Split1") ||
                Input.GetButtonDown("Split2") ||
                Input.GetButtonDown("Split3") ||
                Input.GetButtonDown("Split4") ||
                Input.GetButtonDown("Split5") ||
                Input.GetButtonDown("Split6"))
            {
                int newActive = 1;

                switch (Input.inputString)
                {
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

                var allCircles = GameObject.FindGameObjectsWithTag("Player2");

                for (int i = 0; i < allCircles.Length; i++)
                {
                    if (allCircles[i].GetComponent<Movement>().circleObject == newActive)
                    {
                        allCircles[i].GetComponent<Movement>().active = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs once from Start; a scene reload makes a fresh Manager, so the lists start empty each
    /// round.
    /// </summary>
    void RestartGame()
    {
        for (int i = 0; i < player1List.Length; i++)
        {
            Vector3 spawnPos;
            // Example: with 6 prefabs and 2 start positions, circles 1 and 2 spawn at their points
            // and circles 3 to 6 spawn hidden at the manager's position.
            if (i < player1StartPos.Length)
            {
                spawnPos = player1StartPos[i].position;
            }
            else
            {
                spawnPos = transform.position; // Default center
            }

            var circle = Instantiate(player1List[i], spawnPos, Quaternion.identity);
            if (i >= player1StartPos.Length)
            {
                circle.SetActive(false);
            }
            circlesPlayer1.Add(circle);

            // Numbers are one-based; Movement uses circleObject - 1 to index its sprite arrays and
            // these lists.
            circle.GetComponent<Movement>().circleObject = i + 1;

            // Only the first circle of each side starts under control.
            if (i == 0)
            {
                circle.GetComponent<Movement>().active = true;
            }
            else
            {
                circle.GetComponent<Movement>().active = false;
            }
        }

        // Same spawning for the second side.
        for (int i = 0; i < player2List.Length; i++)
        {
            Vector3 spawnPos;
            if (i < player2StartPos.Length)
            {
                spawnPos = player2StartPos[i].position;
            }
            else
            {
                spawnPos = transform.position; // Default center
            }

            var circle = Instantiate(player2List[i], spawnPos, Quaternion.identity);
            if (i >= player2StartPos.Length)
            {
                circle.SetActive(false);
            }
            circlesPlayer2.Add(circle);

            circle.GetComponent<Movement>().circleObject = i + 1;

            if (i == 0)
            {
                circle.GetComponent<Movement>().active = true;
            }
            else
            {
                circle.GetComponent<Movement>().active = false;
            }
        }
    }

    /// <summary>
    /// Called by Movement right after a circle hides itself; hidden circles are not found by tag,
    /// so absorbing a side's last circle makes its count zero.
    /// </summary>
    public void CheckWinstate()
    {
        var player1 = GameObject.FindGameObjectsWithTag("Player1");
        var player2 = GameObject.FindGameObjectsWithTag("Player2");

        // No first-side circles left means the other side wins; the static sprite survives the
        // reload so StartScreen can show it.
        if (player1.Length == 0)
        {
            StartScreen.screen = studentsWin;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if (player2.Length == 0)
        {
            StartScreen.screen = teachersWin;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
