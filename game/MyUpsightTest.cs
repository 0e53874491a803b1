/*
 * Declares an empty MonoBehaviour with no members or behavior.
 */
using UnityEngine;

public class MyUpsightTest : MonoBehaviour { }
