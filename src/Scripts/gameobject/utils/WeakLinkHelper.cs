/*
 * Loads assets from Resources given a project path, synchronously or asynchronously, and returns a
 * new instance of each loaded asset except sprites, which are returned as loaded. The instance set
 * in Awake runs the async coroutine, so LoadAssetAsync needs an active object with this component.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections;

public class WeakLinkHelper : MonoBehaviour {

    private static WeakLinkHelper m_Instance;
    public static WeakLinkHelper Instance {
        get {
            return m_Instance;
        }
        set {

        }
    }

    private void Awake(){
        m_Instance = this;
    }

    public static UnityEngine.Object LoadAsset(string asset, Type type){
        UnityEngine.Object realAsset;
        Regex regex = new Regex(@"\.[^\.]*$");
        // Turns a project path into a Resources path: for Assets/Resources/Props/Tree.prefab the
        // prefix is removed and the regex drops the last dot and what follows it, giving
        // Props/Tree.
        string fileName = regex.Replace(asset.Replace("Assets/Resources/", string.Empty), string.Empty);

        realAsset = Resources.Load(fileName, type);

        // prefabs de sprites não devem ser instanciados
        if(realAsset is Sprite) return realAsset;

        return UnityEngine.Object.Instantiate(realAsset);
    }

    public void LoadAssetAsync(string asset, Type type, Action<UnityEngine.Object> LoadEnded){
        Regex regex = new Regex(@"\.[^\.]*$");
        string fileName = regex.Replace(asset.Replace("Assets/Resources/", string.Empty), string.Empty);

        StartCoroutine(ProcessLoadAssetAsync(fileName, type, LoadEnded));
    }

    private IEnumerator ProcessLoadAssetAsync(string asset, Type type, Action<UnityEngine.Object> LoadEnded){
        var request = Resources.LoadAsync(asset, type);

        while(!request.isDone){
            yield return null;
        }

        // Nothing is reported when the asset is missing or no callback is given.
        if(request.asset != null && LoadEnded != null){
            if(request.asset is Sprite) LoadEnded(request.asset);
            else LoadEnded(UnityEngine.Object.Instantiate(request.asset));
        }
    }

    public static ResourceRequest RequestLoadAssetAsync(string asset, Type type){
        Regex regex = new Regex(@"\.[^\.]*$");
        string fileName = regex.Replace(asset.Replace("Assets/Resources/", string.Empty), string.Empty);

        return Resources.LoadAsync(fileName, type);
    }

    public static void UnloadAssets(UnityEngine.Object assets){
        Resources.UnloadAsset(assets);
    }
}
