using UnityEngine;

/// <summary>
/// Adds no members; all behaviour comes from monster unchanged.
/// </summary>
public class zombieCow : monster {
}
