using UnityEngine;
using System.Collections;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.text;
using pumpkin.tweener;
using pumpkin.events;
using System.Collections.Generic;

/// <summary>
/// Shows loading screens, swf caching and unloading, and displays cache counts.
/// </summary>
public class MemoryManagementMainBehaviour : MonoBehaviour
{
	public const string LOADINGSCREEN_SWF = "uniSWF/Examples/Extra examples/MemoryManagementExample/swf/memLoadingAssets1.swf";
	public const string GAMEASSETS1_SWF = "uniSWF/Examples/Extra examples/MemoryManagementExample/swf/memGameAssets1.swf";
	public const string GAMEASSETS2_SWF = "uniSWF/Examples/Extra examples/MemoryManagementExample/swf/memGameAssets2.swf";

	public bool showLoadedSwfs;
	public MovieClip loadedClip;

	#region Unity methods

	private void Awake() 
	{
		//Setup swf asset caching
		if(TextureManager.instance == null) new TextureManager();
		
		StartCoroutine(CoLoadDataAndHideLoadingUI());
	}
	
	#endregion
	
	#region Coroutines
	
	private IEnumerator CoLoadDataAndHideLoadingUI() 
	{
		//Loading screen = A utility scene used to load assets for the next scene.

		//create a standalone loading screen for use as a global overlay accross all scenes
		MovieClipOverlayCameraBehaviour mco = createLoadingScreenUI();
		
		// Waits one frame so the loading screen is drawn before the game assets are loaded.
		yield return new WaitForEndOfFrame();
		
		//Preload this swf to prevent flash in next scene
		MovieClip mc = new MovieClip(MemoryManagementMainBehaviour.GAMEASSETS2_SWF, "Civ2");
		mc.x = Screen.height / 2 - 50;
		mc.y = Screen.height / 2;
		MovieClipOverlayCameraBehaviour.instance.stage.addChild(mc);

		yield return new WaitForSeconds(2f);

		TextField hintTxt = mco.movieClip.getChildByName<TextField>("hintTxt");
		hintTxt.text = "TIP: Random hint #2";

		yield return new WaitForSeconds(2f);

		//transition loading screen out
		TweenerObj tweenObj = Tweener.addTween(mco.movieClip,
		                                       Tweener.Hash("alpha",0,
		                                        "time",1
		                                        )
		                                       );

		// Unloading and destroying happen only after the fade ends, so the overlay stays visible
		// during the tween.
		tweenObj.OnComplete(delegate() {

			//IMPORTANT: IF we don't unload this sub sequent movie clips will display as white.
			//another workaround is to hold off destroying the gameobject until the next frame.
			MovieClipPlayer.unloadSwf(LOADINGSCREEN_SWF);

			Object.Destroy(mco.gameObject);

		});

	}
	#endregion

	#region Helper methods
	private void OnGUI()
	{

		//heap size cannot be 0 as it's used to hold jit memory run-time
		GUILayout.Label("gc total kb: " + System.GC.GetTotalMemory(false) / 1024);

		//manual but needed method to check which textures are cached in game.
		GUILayout.Label("cached textures: " + TextureManager.instance.textures.Count);

		//Parsing of swfs are expensive.
		//Simple memory lookup is preferred, swf resources should track all file dependencies to preload all textures and swfs required.
		GUILayout.Label("cached swfs: " + MovieClipPlayer.getGlobalContextCache().Count);

		//dynamic materials that are created using mask or other implementation required. materials created are decendent of cached texture
		GUILayout.Label("dynamic materials: " + TextureManager.instance.dynamicMaterials.Count);

		//Check number of top level objects
		GUILayout.Label("stage objects: " + MovieClipOverlayCameraBehaviour.instance.stage.numChildren);

		//Check alpha of top level container
		GUILayout.Label("stage objects: " + MovieClipOverlayCameraBehaviour.instance.stage.alpha);
		
		if(loadedClip != null)
		{
			if(GUILayout.Button("Unload swf[1]"))
			{
				// Unloads by the clip's own swf path; the second button names the path directly
				// instead.
				MovieClipPlayer.unloadSwf(loadedClip.swfUri.swf);
				MovieClipOverlayCameraBehaviour.instance.stage.removeChild(loadedClip);
				loadedClip = null;
			}
			
			//Shared assets but diff caches
			if(GUILayout.Button("Unload swf[2]"))
			{
				MovieClipPlayer.unloadSwf(GAMEASSETS1_SWF);
				MovieClipOverlayCameraBehaviour.instance.stage.removeChild(loadedClip);
				loadedClip = null;
			}
		}
		else
		{
			if(GUILayout.Button("Load swf"))
			{
				if(loadedClip != null)
				{
					loadedClip.parent.removeChild(loadedClip);
				}
				
				loadedClip = new MovieClip(GAMEASSETS1_SWF, "Civ");
				loadedClip.x = Screen.height / 2;
				loadedClip.y = Screen.height / 2;
				
				MovieClipOverlayCameraBehaviour.instance.stage.addChild(loadedClip);
			}
		}

		if(GUILayout.Button("Unload all"))
		{
			// Unloads every cached swf and then clears the stage so no child still uses freed
			// assets.
			MovieClipPlayer.unloadAll(null, true);
			MovieClipOverlayCameraBehaviour.instance.stage.removeAllChildren();
			loadedClip = null;
		}

		//Example of loading assets for next scene
		if(GUILayout.Button("Change scene"))
		{

			//Specify an intermediate scene that loads the next level 
			//This is the best way to completly free up unity2d mem.

			MovieClipOverlayCameraBehaviour mco = createLoadingScreenUI();

			// Starts transparent and fades in before the level reload.
			mco.movieClip.alpha = 0;

			TweenerObj tweenObj = Tweener.addTween(mco.movieClip,
			                                       Tweener.Hash("alpha", 1, "time", 1));

			//holder to transition between scenes, allows completely free mem
			tweenObj.OnComplete(delegate() {

				//Free memory for current scene
				UniSWFSharedAssetManagerBehaviour.unloadCacheAndLoadLevel(Application.loadedLevelName, new string[] { LOADINGSCREEN_SWF });

			});
		}

		if(GUILayout.Button(showLoadedSwfs ? "Hide loaded swfs" : "Show loaded swfs"))
		{
			showLoadedSwfs = !showLoadedSwfs;
		}

		//possible to track leaks, since the references should be removed.
		if(showLoadedSwfs)
		{
			GUILayout.Label("Swf assets:");
			Dictionary<string, SwfAssetContext> assets = MovieClipPlayer.getGlobalContextCache();
			foreach(KeyValuePair<string, SwfAssetContext> kvpair in assets)
			{
				GUILayout.Label(" " + kvpair.Key);
			}
		}
	}
	
	/// <summary>
	/// Reuses an existing "overlayCam" or creates one; either way it loads a new LoadingScreen clip
	/// and returns the overlay.
	/// </summary>
	private MovieClipOverlayCameraBehaviour createLoadingScreenUI()
	{
		//Global camera (should be dont destroy on load)
		//only one overlay is required to display all MovieClips
		GameObject go = GameObject.Find("overlayCam");

		MovieClipOverlayCameraBehaviour mco;

		if(!go)
		{
			go = new GameObject();
			go.name = "overlayCam";

			Camera cam = go.AddComponent<Camera>(); //needed to display MovieClip stage
			cam.orthographic = true;
			mco = go.AddComponent<MovieClipOverlayCameraBehaviour>();
			// Depth 10 with depth-only clear draws the overlay on top of the scene cameras without
			// wiping them.
			cam.depth = 10;

			cam.clearFlags= UnityEngine.CameraClearFlags.Depth;
		}
		else
		{
			mco = go.GetComponent<MovieClipOverlayCameraBehaviour>();
		}

		mco.loadMovieClip(MemoryManagementMainBehaviour.LOADINGSCREEN_SWF + ":LoadingScreen");
		mco.movieClip.x = Screen.width / 2;
		mco.movieClip.y = Screen.height / 2;
		
		TextField hintTxt = mco.movieClip.getChildByName<TextField>("hintTxt");
		hintTxt.text = "TIP: Random hint #1";
		
		return mco;
	}
	#endregion
}
