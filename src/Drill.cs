/*
 * Declares no fields or methods; any behaviour of drill objects comes from other components.
 */
using UnityEngine;

public class Drill : MonoBehaviour
{
}
