/*
 * Holds the id that the player's tap test compares against its current color index.
 */
using UnityEngine;

public class ColorController : MonoBehaviour
{
    public int myId;
}
