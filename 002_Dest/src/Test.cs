/*
 * A Unity component whose Start hook does nothing.
 */
using UnityEngine;

public class Test : MonoBehaviour {
    void Start() {
    }
}
