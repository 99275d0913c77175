using UnityEngine;
using UnityEngine.UI;

public class pontuacao : MonoBehaviour {

	/// <summary>
	/// Static so rocks can add points without a reference. It is reset to zero on each Start.
	/// </summary>
	public static int pontos;
	public Text pontosTXT;

	// Use this for initialization
	void Start () {
	pontos = 0;
	}
	
	// Update is called once per frame
	void Update () {
	pontosTXT.text = pontos.ToString();	
	}

}
