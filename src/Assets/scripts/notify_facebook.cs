/*
 * Declares a component with no fields or behavior.
 */
using UnityEngine;

public class notify_facebook : MonoBehaviour
{

}
