/*
 * Declares an empty MonoBehaviour component with no fields, state or methods of its own.
 */
using UnityEngine;

public class EOMaker : MonoBehaviour
{
}
