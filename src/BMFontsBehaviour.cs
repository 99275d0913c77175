/*
 * Registers the inspector-listed bitmap fonts when the component awakes.
 */
using UnityEngine;

public class BMFontsBehaviour : MonoBehaviour
{
	public BMFontDefinition[] bmFonts;
	
	void Awake()
	{
		BMFontReader.registerFonts(bmFonts);
	}
}
