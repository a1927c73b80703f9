/*
 * Adds no members to monster, so all of its behaviour comes from the base class.
 */
using UnityEngine;

public class enemy_spirit : monster {
}
