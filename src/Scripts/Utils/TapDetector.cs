/*
 * Forwards a click released over this object's collider to the assigned monster as a tap.
 */
using UnityEngine;

public class TapDetector : MonoBehaviour {

    [SerializeField]
    private MonsterController monster;

    void OnMouseUpAsButton(){
        monster.SendTapMessage();
    }
}
