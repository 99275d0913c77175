/*
 * Loads an asset bundle from disk in a coroutine, adds it to the root resource loader so SWF
 * linkage names can resolve to its contents, then puts a stopped clip and an Unload button from
 * that bundle on the overlay stage. The button handler removes the same bundle from the loader, so
 * loadedBundle is the state the two methods share, and it is set before the button exists.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.ui;
using System.Collections;
using UnityEngine;

public class AssetBundleExample : MonoBehaviour 
{

    private AssetBundle loadedBundle;
	
	IEnumerator Start()
    {
		string assetBundlePath = "file://" + Application.dataPath + "/uniSWF/Examples/Extra examples/AssetBundleLoading/assetBundles/assetBundleAssets0.unity3d";
		WWW www = new WWW(assetBundlePath);
        yield return www;
		
		// Any load error ends the coroutine before the loader is touched, so no clip or button is
		// created.
		if (www.error != null) 
		{
 			Debug.LogError("Failed to load asset bundle");
			yield break;
		}
		
		Debug.Log("Asset bundle loaded, adding to resource loader");
		BuiltinResourceLoader loader = MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader;

        loadedBundle = www.assetBundle;
		
		loader.addAssetBundle(loadedBundle);

		// This resource is stored in the asset bundle, used by uniSWF/Examples/Extra examples/AssetBundleLoading/assetBundleAssets0.swf
		// Check onRegisterCustomsAssets() call in the MovieClipOverlayCameraBehaviour prefab and Manager.cs
		MovieClip mc = new MovieClip("assetBundleAssets0.swf:Zombie");
		mc.stop();
		
		Stage stage = MovieClipOverlayCameraBehaviour.instance.stage;
        stage.addChild(mc);
        ScreenUtils.center(stage, mc);	

		MovieClip btn = new MovieClip("assetBundleAssets0.swf:btn_ui");
        stage.addChild(btn);
	
        // Moves the button one width right and one height down from where it was placed.
        btn.x += btn.width;
        btn.y += btn.height;
	
        ScreenUtils.createButtonWithLabel(btn, "Unload", onUnloadAssetBundle);

		yield break;					
	}

    public void onUnloadAssetBundle(CEvent e)
    {
        Debug.Log("onUnloadAssetBundle");

        BuiltinResourceLoader loader = MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader;
        loader.removeAssetBundle(loadedBundle);
        MovieClip mc = new MovieClip("assetBundleAssets0.swf:Zombie");
    }
}
