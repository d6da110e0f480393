using System.Collections;
using UnityEngine;

/// <summary>
/// Static helpers: a depth-first search for a named transform in a hierarchy, Instantiate overloads
/// that spawn an object at a position and rotation and then assign its parent, and a wait coroutine
/// timed by real time.
/// </summary>
public static class Util {

    // Encontra (pelo nome) e retorna o transform filho ou o transform atual caso n encontre
    // uso:
    // transform.FindInChildren("nomeTransform");
    public static Transform FindInChildren(this Transform trans, string name) {
        return FindInChildrenRecursive(trans, name);
    }

    /// <summary>
    /// Depth-first, checking the parent before its children in child order; returns the parent
    /// itself if it has the name, otherwise the first matching descendant, or null when nothing
    /// matches.
    /// </summary>
    private static Transform FindInChildrenRecursive(Transform parent, string name){
        if(parent == null || parent.name.Equals(name)){
            return parent;
        }

        for(int i=0; i<parent.childCount; i++){
            Transform childTransform = FindInChildrenRecursive(parent.GetChild(i), name);
            if(childTransform != null){
                return childTransform;
            }
        }
        return null;
    }
    
    public static GameObject Instantiate(GameObject go, Transform parent) {
        return Instantiate(go, parent, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Instantiate(GameObject go, Transform parent, Vector3 pos, Quaternion rot){
        var instance = Object.Instantiate(go, pos, rot);
        // The parent is set after spawning, so pos and rot are world values; the two-argument
        // overloads place the copy at the world origin, not at the parent.
        instance.transform.parent = parent;
        return instance;
    }
    
    public static Transform Instantiate(Transform trans, Transform parent) {
        return Instantiate(trans, parent, Vector3.zero, Quaternion.identity);
    }

    public static Transform Instantiate(Transform trans, Transform parent, Vector3 pos, Quaternion rot){
        var instance = Object.Instantiate(trans, pos, rot);
        instance.parent = parent;
        return instance;
    }

    // NAO necessariamente "ignora" o Timescale
    // usada para fazer um waitForSeconds sem que seja afetado pelo timeScale
    public static IEnumerator UnpausedWaitForSeconds(float seconds) {
        // Compares against realtimeSinceStartup, so a timeScale of 0 does not stop the wait; it
        // still only advances while the coroutine runner is updated each frame.
        var timer = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < timer){
            yield return null;
        }
    }

    public static void ThxPego(this GameObject go)
    {
    }
    public static void ThxPego(this Transform t)
    {
    }
}
