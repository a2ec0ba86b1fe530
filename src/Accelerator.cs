/*
 * Stores a single inspector-editable forward speed value, defaulting to 10.
 */
using UnityEngine;

public class Accelerator : MonoBehaviour
{
    public float ForwardSpeed = 10f;
}
