/*
 * A MonoBehaviour with no members of its own; GameObjects can carry it as a component.
 */
using UnityEngine;

public class PersianChar : MonoBehaviour
{
}
