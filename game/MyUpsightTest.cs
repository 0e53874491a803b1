using UnityEngine;

/// <summary>
/// Empty component with no fields or behaviour; adding it to an object changes nothing.
/// </summary>
public class MyUpsightTest : MonoBehaviour { }
