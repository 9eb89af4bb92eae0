/*
 * Holds one shape name, set in the Inspector, and nothing else.
 */
using UnityEngine;

public class ShapeProperties : MonoBehaviour
{
    public string shapeName;
}
