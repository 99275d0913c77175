using UnityEngine;

public class moveOffset : MonoBehaviour {

	Material materialAtual;
	
	public float velocidade;
	float offset;

	// Use this for initialization
	void Start () {
		materialAtual = GetComponent<Renderer>().material;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Grows 0.01 per physics step, so scroll speed follows the fixed timestep, not frame rate.
		offset += 0.01f;
		materialAtual.SetTextureOffset("_MainTex", new Vector2(offset*velocidade, 0));
	}
}
