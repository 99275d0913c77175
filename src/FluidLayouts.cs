/*
 * Drives a screen flow on the overlay stage (menu, world select, level select, HUD), each screen
 * built from a named SWF symbol. Each show method creates a fresh clip, wires its buttons to
 * handlers that call the next show method, and passes it to setScreen, which removes the current
 * screen before adding the new one, so one screen is on the stage at a time. Back and pause both
 * return to the menu. Start must fetch the stage first, because setScreen uses it.
 */
using pumpkin.display;
using pumpkin.text;
using pumpkin.ui;
using UnityEngine;

public class FluidLayouts: MonoBehaviour 
{
    /// <summary>
    /// The screen currently on the stage, or null before the first show.
    /// </summary>
    private MovieClip m_Screen;
    private Stage stage;
    
	private void Start() 
	{
        // Needs a MovieClipOverlayCameraBehaviour on the same GameObject; without one GetComponent
        // returns null and this line throws.
        stage = GetComponent<MovieClipOverlayCameraBehaviour>().stage;
        showMenu();
	}	

	/// <summary>
	/// Passing null just clears the current screen.
	/// </summary>
	private void setScreen( MovieClip mc )
    {
        if (m_Screen != null)
            stage.removeChild(m_Screen);
        m_Screen = mc;
        if (m_Screen != null)
            stage.addChild(m_Screen);
    }

    private void showMenu()
    {
        MovieClip screen = new MovieClip("uniSWF/Examples/Example 05 - Fluid layouts/swf/fluidDemo.swf:Menu");

        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn1"), "PLAY", onMenuPlay);
        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn2"), "OPTIONS", e => { Debug.Log("Options CLICK!"); });
        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn3"), "EXIT", e => { pumpkin.logging.Logger.instance.log(pumpkin.logging.Logger.TYPE.TRACE, "Exit CLICK! "); });
        
		setScreen(screen);
    }

    #region Menu
    private void onMenuPlay(pumpkin.events.CEvent e)
    {
        showWorldSelect();
    }
                                  
    private void showWorldSelect()
    { 
        MovieClip screen = new MovieClip("uniSWF/Examples/Example 05 - Fluid layouts/swf/fluidDemo.swf:WorldSelect");

        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn_back"), "BACK", onBackToMenu);
        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn_shop"), "SHOP", e => { Debug.Log("Shop CLICK!"); });
        // All three world buttons share one handler, so they all lead to the same level screen.
        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn_world1"), "1", onSelectWorld);
        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn_world2"), "2", onSelectWorld);
        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn_world3"), "3", onSelectWorld);
       
        setScreen(screen);
	}
                
    private void onBackToMenu(pumpkin.events.CEvent e)
    {
        showMenu();
	}

    private void onSelectWorld(pumpkin.events.CEvent e)
    {
        showLevelSelect();
    }
                                          
    private void showLevelSelect()
    { 
        MovieClip screen = new MovieClip("uniSWF/Examples/Example 05 - Fluid layouts/swf/fluidDemo.swf:LevelSelect");

        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn_back"), "BACK", onBackToMenu);

        // Expects children btn_level1 to btn_level9; i runs 0 to 8, so names use i + 1.
        for (int i = 0; i < 9; ++i)
        {
            MovieClip lb = screen.getChildByName<MovieClip>("btn_level" + (i + 1));
            ScreenUtils.createButton(lb, onSelectLevel);
            MovieClip inner = lb.getChildByName<MovieClip>("inner");
            // Only the ninth button (i = 8) shows locked, yet it still gets the click handler;
            // others show normal with their number, so i = 2 is labelled "3".
            if (i >= 8)
			{
				inner.gotoAndStop("locked");
			} 
			else 
			{
            	inner.gotoAndStop("normal");
                TextField label = inner.getChildByName<TextField>("txt");
				label.text = string.Empty + (i + 1);
			}  
        }
        
		setScreen(screen);
    }
    #endregion

    #region Level
    private void onSelectLevel(pumpkin.events.CEvent e)
    {
        showHud();
    }
    
    private void showHud()
    {
        MovieClip screen = new MovieClip("uniSWF/Examples/Example 05 - Fluid layouts/swf/fluidDemo.swf:Hud");
        
        // Pause reuses onBackToMenu, so it drops the HUD and rebuilds the menu.
        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn_pause"), string.Empty, onBackToMenu);
        ScreenUtils.createButtonWithLabel(screen.getChildByName<MovieClip>("btn_sound"), string.Empty, e => { Debug.Log("Sound CLICK!"); });
        
        setScreen(screen);
    }
    #endregion
}
