using UnityEngine;
using System.Collections;
using AssemblyCSharp;

/// <summary>
/// One office worker. mobController moves it, turns it and kills it when HP reaches 0; this
/// script takes the hits and hurts the player it touches.
/// </summary>
public class Enemy : MonoBehaviour
{
	[HideInInspector]
	public bool dead, stop, hurtStop, scream, damagePlayer;
	// An Achive.TYPE_KILL_* value, and the index of this type in mobController.enemies.
	public int enemyType;
	public int enemyIndex;
	// 1 walks left, -1 walks right.
	public float direction = 1f;
	public float moveSpeed = 2f;
	public float speedModificator = 1f;
	public int HP;
	public int maxHP = 3;
	[HideInInspector]
	public float timer;
	public float fireRate = 2f;
	public float screamRate = 3f;
	public float screamStopWait = 0.5f;
	public float screamWait = 1f;
	public AudioClip screamAudio;
	public AudioClip[] deathClips;
	public ParticleSystem explosionFX;
	public Animator anim;

	private float hurtTime = 0.2f;
	private float repeatDamagePeriod = 0.5f;
	private float lastHitTime = -1f;
	private PlayerHealth playerHealth;

	void Awake()
	{
		HP = maxHP;
	}

	void Start()
	{
		playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
	}

	/// <summary>
	/// Turns around: direction changes sign and the sprite is mirrored.
	/// </summary>
	public void Flip()
	{
		direction *= -1;
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}

	/// <summary>
	/// A bullet: one HP less and a short stop.
	/// </summary>
	public void Hurt()
	{
		HP--;
		anim.SetTrigger("Hurt");
		hurtStop = true;
		rigidbody2D.velocity = new Vector2(0f, rigidbody2D.velocity.y);
		StartCoroutine(endHurt());
	}

	IEnumerator endHurt()
	{
		yield return new WaitForSeconds(hurtTime);
		hurtStop = false;
	}

	/// <summary>
	/// A rocket kills at once.
	/// </summary>
	public void HurtFinal()
	{
		HP = 0;
	}

	public void setTriggers(bool inAir)
	{
		anim.SetBool("InAir", inAir);
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		touch(col);
	}

	void OnCollisionStay2D(Collision2D col)
	{
		touch(col);
	}

	// Contact hurts the player at most every repeatDamagePeriod seconds.
	private void touch(Collision2D col)
	{
		if(!dead && col.gameObject.tag == "Player" && Time.time > lastHitTime + repeatDamagePeriod)
		{
			lastHitTime = Time.time;
			playerHealth.TakeDamage(transform);
		}
	}
}
