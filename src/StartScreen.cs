/*
 * Shows the sprite stored in the shared static screen field on start.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour
{
    public static Sprite screen;

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = screen;
    }

    void Update()
    {
    }
}
