/*
 * Drives a panel drawn by the MovieClipBehaviour on this object, a scene light, and a player moved
 * by the keyboard axes. Mouse handlers and distance checks only queue a request in nextPanelState.
 * Update applies a request only while the panel is idle. It then plays the activate or disable
 * animation, and on finishing returns to idle and wires the buttons for the new mode. The clip's
 * current frame drives both the panel depth and the light intensity.
 */
using UnityEngine;

using pumpkin.swf;
using pumpkin.display;
using pumpkin.utils;
using pumpkin.events;

public class ARPanelControllerCS : MonoBehaviour
{
	/// <summary>
	/// Update moves between states only through STATE_IDLE, and 0 in nextPanelState means no
	/// request is pending.
	/// </summary>
	private static int STATE_ACTIVATE = 1;
	private static int STATE_IDLE = 2;
	private static int STATE_DISABLE = 10;

	//Game objects
	public GameObject player;
	public Collider moveBounds;
	public float moveSpeed = 5f;

	//private variables
	private MovieClipBehaviour mc;
	private pumpkin.display.Sprite interlace;
	private bool interactMode;
	private Material bgInterlace;
	private Vector2 startScale;

	/// <summary>
	/// Reset to 0 on a state switch and incremented at the end of Update, so the value 1 marks the
	/// first Update run inside the new state.
	/// </summary>
	private int stateFrames;
	private int nextPanelState;
	private int panelState = STATE_DISABLE;

	private float zSpacePos;
	private float zSpacePosAnimOffset;
	private float zSpacePosAnimOffsetTarget;

	/// <summary>
	/// Interaction starts inside interactDistance but ends only beyond interactDistance +
	/// interactBuffer (6 units here), so standing near the edge does not toggle the mode every
	/// frame.
	/// </summary>
	private float interactDistance = 5f;
	private float interactBuffer = 1f;
	
	private pumpkin.display.MovieClip clip;
	
	//material config
	private float minMainLight = 0.31f;
	private float maxMainLight = 1f;
	private float targetPitch = 1f;
	private bool activteOnDist;

	private Light mainLight;

	private void Start()
	{
		
		mainLight = GameObject.Find("MainLight").GetComponent<Light>();

		panelState = STATE_IDLE;
		
		mc = gameObject.GetComponent<MovieClipBehaviour>();

		if(mc == null)
		{
			Debug.LogError("MovieClipBehaviour missing on '"+name+"'");
			return;
		}
		
		clip = mc.movieClip;

		initDisabledInteraction();
		clip.gotoAndStop(1);

		mainLight.intensity = minMainLight;

		startScale.x = mc.stage.scaleX;
		startScale.y = mc.stage.scaleY;
	}

	/// <summary>
	/// These handlers are bound by method name in the addGameObjectEventListener strings, so a
	/// rename must be matched there; frame 2 is the hover or pressed look and frame 1 the normal
	/// look.
	/// </summary>
	private  void onItemTileMouseEnter(MouseEvent evt)
	{
		(evt.currentTarget as MovieClip).gotoAndStop(2);
	}
	
	private void onItemTileMouseLeave(MouseEvent evt)
	{
		(evt.currentTarget as MovieClip).gotoAndStop(1);
	}
	
	private void onItemTileMouseDown(CEvent evt)
	{
		(evt.currentTarget as MovieClip).gotoAndStop(2);

		// Update eases zSpacePosAnimOffset toward this target through Interpolation.lerpFloat, so
		// a press pushes the panel in depth and release brings it back.
		zSpacePosAnimOffsetTarget = 0.5f;
		targetPitch = 0.8f;
	}

	private void onItemTileMouseUp(CEvent evt)
	{
		(evt.currentTarget as MovieClip).gotoAndStop(1);

		zSpacePosAnimOffsetTarget = 0;
		targetPitch = 1f;
	}
	
	private void onActivateMouseDown(CEvent evt)
	{
		Vector3 pos = player.transform.position - transform.position;

		// Clicks count only within 6 units by default, the same limit beyond which Update ends
		// interaction.
		if(pos.magnitude > interactDistance + interactBuffer)
			return;

		startInteractionMode();
	}
	
	private void Update()
	{
		// With activteOnDist set, coming within interactDistance starts the mode once; in any
		// case, being past the buffered distance while interacting ends it.
		if(activteOnDist && (player.transform.position - transform.position).magnitude < interactDistance)
		{
			if(interactMode == false)
			{
				startInteractionMode();
			}
		}
		else if((player.transform.position - transform.position).magnitude > interactDistance + interactBuffer
		   && interactMode == true)
		{
			endInteractionMode();
		}

		if(panelState == STATE_IDLE)
		{
			// A request made during an animation waits here until the state is idle again, and a
			// newer request overwrites one not yet applied.
			if(nextPanelState != 0)
			{
				panelState = nextPanelState;
				nextPanelState = 0;
				stateFrames = 0;
			}
		}
		else if(panelState == STATE_ACTIVATE)
		{
			zSpacePosAnimOffsetTarget = 0;

			//top low animation
			if(stateFrames == 1)
			{
				clip.gotoAndPlay(1);
			}
			// Depth and light follow the playhead: at frame 30 zSpacePos is -0.3*30/65 ≈ -0.138
			// and intensity is 0.31+30/65 ≈ 0.77; from about frame 45 the sum passes 1 and is
			// clamped to maxMainLight.
			zSpacePos = -0.3f * (clip.currentFrame / 65f);
			mainLight.intensity = minMainLight + (clip.currentFrame / 65f);

			if(mainLight.intensity > maxMainLight)
				mainLight.intensity = maxMainLight;

			// Reaching frame 65 ends activation: depth is pinned to -0.3 and the tiles, tabs and
			// close button get their listeners.
			if(clip.currentFrame >= 65)
			{
				clip.stop();
				zSpacePos = -0.3f;
				panelState = STATE_IDLE;

				initActiveInteraction();
			}
		}
		else if(panelState == STATE_DISABLE)
		{
			zSpacePosAnimOffsetTarget = 0;

			zSpacePos += 10 * Time.deltaTime;
			mainLight.intensity = minMainLight + (clip.currentFrame / 65f);

			if(mainLight.intensity > maxMainLight)
				mainLight.intensity = maxMainLight;

			// Playing back to frame 1 or below ends the disable sequence and restores the -0.3
			// depth and the activate button.
			if(clip.currentFrame <= 1)
			{
				panelState = STATE_IDLE;
				clip.stop();
				initDisabledInteraction();
				zSpacePos = -0.3f;
			}

			if(stateFrames == 1)
			{
				clip.setPlayState(2);
			}
		}

		zSpacePosAnimOffset = Interpolation.lerpFloat(zSpacePosAnimOffset, zSpacePosAnimOffsetTarget, 0.1f);
		mc.zDrawDisplayObjectContainerSpace = zSpacePos + zSpacePosAnimOffset;

		stateFrames++;


		//update character controller;
		float x = Input.GetAxis ("Horizontal") * moveSpeed * Time.deltaTime;
		// With moveSpeed 5 and a 0.02 s frame, full axis input moves 0.1 units along the player's
		// local x and z, because Translate defaults to self space.
		float y = Input.GetAxis ("Vertical") * moveSpeed * Time.deltaTime;

		player.transform.Translate(x, 0, y);

		Vector3 pos = player.transform.position;

		// Each axis is clamped on its own to the moveBounds box, so the player slides along an
		// edge instead of stopping.
		if(pos.x > moveBounds.bounds.max.x)
			pos.x = moveBounds.bounds.max.x;
		else if(pos.x < moveBounds.bounds.min.x)
			pos.x = moveBounds.bounds.min.x;

		if(pos.y > moveBounds.bounds.max.y)
			pos.y = moveBounds.bounds.max.y;
		else if(pos.y < moveBounds.bounds.min.y)
			pos.y = moveBounds.bounds.min.y;

		if(pos.z > moveBounds.bounds.max.z)
			pos.z = moveBounds.bounds.max.z;
		else if(pos.z < moveBounds.bounds.min.z)
			pos.z = moveBounds.bounds.min.z;

		player.transform.position = pos;
	}

	private void initActiveInteraction()
	{
		//Test interacting with an array of child movieclips
		for(int i = 0; i < 9; i++)
		{
			MovieClip tile = mc.movieClip.getChildByName<MovieClip>("itemtile_"+(i+1));
			
			if(tile != null)
			{
				tile.mouseChildrenEnabled = false;
				
				tile.addGameObjectEventListener(MouseEvent.MOUSE_ENTER, gameObject, "onItemTileMouseEnter");
				tile.addGameObjectEventListener(MouseEvent.MOUSE_LEAVE, gameObject, "onItemTileMouseLeave");
				tile.addGameObjectEventListener(MouseEvent.MOUSE_DOWN, gameObject, "onItemTileMouseDown");
				tile.addGameObjectEventListener(MouseEvent.MOUSE_UP, gameObject, "onItemTileMouseUp");

				tile.translateX = -300;
				tile.stop();
			}
		}

		for(int i = 0; i < 9; i++)
		{
			MovieClip weapon = mc.movieClip.getChildByName<MovieClip>("weapon_"+(i+1));
			
			if(weapon != null)
			{
				weapon.mouseChildrenEnabled = false;
				weapon.mouseEnabled = false;
				weapon.gotoAndStop(i+1);
			}
		}

		MovieClip tab = mc.movieClip.getChildByName<MovieClip>("tab_1");
		if(tab != null)
		{
			tab.gotoAndStop(1);
			tab.addGameObjectEventListener(MouseEvent.MOUSE_ENTER, gameObject, "onItemTileMouseEnter");
			tab.addGameObjectEventListener(MouseEvent.MOUSE_LEAVE, gameObject, "onItemTileMouseLeave");
		}

		tab = mc.movieClip.getChildByName<MovieClip>("tab_2");
		if(tab != null)
		{
			tab.mouseChildrenEnabled = false;
			tab.gotoAndStop(1);
			tab.addGameObjectEventListener(MouseEvent.MOUSE_ENTER, gameObject, "onItemTileMouseEnter");
			tab.addGameObjectEventListener(MouseEvent.MOUSE_LEAVE, gameObject, "onItemTileMouseLeave");
		}

		tab = mc.movieClip.getChildByName<MovieClip>("tab_3");
		if(tab != null)
		{
			tab.mouseChildrenEnabled = false;
			tab.gotoAndStop(1);
			tab.addGameObjectEventListener(MouseEvent.MOUSE_ENTER, gameObject, "onItemTileMouseEnter");
			tab.addGameObjectEventListener(MouseEvent.MOUSE_LEAVE, gameObject, "onItemTileMouseLeave");
		}

		//close sequence
		tab = mc.movieClip.getChildByName<MovieClip>("close_btn");
		if(tab != null)
		{
			tab.gotoAndStop(1);
			tab.mouseChildrenEnabled = false;
			tab.addGameObjectEventListener(MouseEvent.MOUSE_ENTER, gameObject, "onItemTileMouseEnter");
			tab.addGameObjectEventListener(MouseEvent.MOUSE_LEAVE, gameObject, "onItemTileMouseLeave");
			tab.addGameObjectEventListener(MouseEvent.MOUSE_UP, gameObject, "onCloseMenu");
		}
	}

	private void initDisabledInteraction()
	{
		//activate over mouse interaction
		MovieClip activateBtn = mc.movieClip.getChildByName<MovieClip>("activate_btn");
		// activate_btn must exist in the clip, because the lookup result is used without a check.
		activateBtn.gotoAndStop(1);
		activateBtn.mouseChildrenEnabled = false;
		activateBtn.addGameObjectEventListener(MouseEvent.MOUSE_ENTER, gameObject, "onItemTileMouseEnter");
		activateBtn.addGameObjectEventListener(MouseEvent.MOUSE_LEAVE, gameObject, "onItemTileMouseLeave");
		activateBtn.addGameObjectEventListener(MouseEvent.MOUSE_DOWN, gameObject, "onActivateMouseDown");
	}

	private void onCloseMenu(CEvent e)
	{
		endInteractionMode();
	}

	private void startInteractionMode()
	{
		interactMode = true;
		nextPanelState = STATE_ACTIVATE;
	}

	private void endInteractionMode()
	{
		interactMode = false;
		nextPanelState = STATE_DISABLE;
	}
}
