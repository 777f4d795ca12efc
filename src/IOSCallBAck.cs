/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using gotye;

public class IOSCallBAck : MonoBehaviour {
}
