/*
 * Declares empty Start and Update methods and holds no state.
 */
using UnityEngine;

public class Campaign {

    void Start() {
    }

    void Update() {
    }

}
