/*
 * Declares a component with no members of its own, so attaching it adds only what MonoBehaviour
 * provides.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour
{
}
