/*
 * Hides this object's sprite once Space is pressed, as the game begins.
 */
using UnityEngine;

public class RemoveStartScreen : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetButtonDown("Space"))
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
