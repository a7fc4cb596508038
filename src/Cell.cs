/*
 * Holds a board square's grid coordinates, read when a raycast hits its collider.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Cell : MonoBehaviour
{
    public int x, y;
}
