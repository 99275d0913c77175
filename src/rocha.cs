/*
 * Gives the rock a random drag, and on leaving view respawns one at its start position, scores a
 * point and destroys itself.
 */
using UnityEngine;

public class rocha : MonoBehaviour {

	Rigidbody2D rochaRb;

	int atrito;
	public int atritoMaximo;
	public int atritoMinimo;

	public Vector3 posicao;

	public GameObject rochaPrefab;
	

	// Use this for initialization
	void Start () {
		rochaRb = GetComponent<Rigidbody2D>();

		// The int overload excludes the maximum, so drag spans atritoMinimo to atritoMaximo - 1.
		atrito = Random.Range (atritoMinimo, atritoMaximo);

		rochaRb.drag = atrito;
		posicao = transform.position;
	}

	void OnBecameInvisible()
	{
		Instantiate(rochaPrefab, posicao, transform.localRotation);
		pontuacao.pontos ++;
		Destroy(gameObject);
	}
}
