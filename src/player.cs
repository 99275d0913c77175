/*
 * Moves a 2D body sideways at a set speed, reversing on each left click, and loads the "over"
 * scene on hitting an "espinho" collider or entering a "rocha" trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class player : MonoBehaviour {

	Rigidbody2D playerRb;
	SpriteRenderer playerSprite;

	public float velocidade;
	public bool flip;
	

	// Use this for initialization
	void Start () {
		playerRb = GetComponent<Rigidbody2D>();
		playerSprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			velocidade = velocidade * -1;
		}

		// Only x is overwritten; keeping velocity.y leaves vertical motion to physics.
		playerRb.velocity = new Vector2(velocidade, playerRb.velocity.y);
	}

	void OnCollisionEnter2D(Collision2D colisao)
	{
		if(colisao.gameObject.tag == "espinho")
		{
			SceneManager.LoadScene("over");
		}
	}


	void OnTriggerEnter2D(Collider2D colisao)
	{
		if(colisao.gameObject.tag == "rocha")
		{
			SceneManager.LoadScene("over");
		}
	}
}
