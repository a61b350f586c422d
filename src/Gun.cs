/*
 * Fires the player's weapon horizontally while Space is held, in the direction given by the "Mouse
 * X" axis. Update calls fire or stopFire, and fire throttles both the gun sound and the shots with
 * time stamps. In rocket mode fire launches a pooled rocket; in auto mode it raycasts and hurts
 * the first enemy hit. Update also swaps in the boosted fire rate until speedBoostToTime passes,
 * then restores the normal head sprite, the auto weapon sprite and auto mode. Awake caches the
 * renderer, animator and layer mask that fire and Update use.
 */
using UnityEngine;

/// <summary>
/// Gun is the fire power system.
/// </summary>
public class Gun : MonoBehaviour {
	/// <summary>
	/// The speed of the shot.
	/// </summary>
	public float speed = 20f;
	/// <summary>
	/// The audio rate.
	/// </summary>
	public float audioRate = 0.08f;
	/// <summary>
	/// The rocket prefab.
	/// </summary>
	public Rigidbody2D rocket;
	private Animator anim;
	/// <summary>
	/// The timer.
	/// </summary>
	public float timer;
	/// <summary>
	/// The timer desktop.
	/// </summary>
	public float timerDesktop;
	private float lastAudio;
	private float fireRate = 0.5F;
	/// <summary>
	/// The speed of the boost to time.
	/// </summary>
	public float speedBoostToTime;
	/// <summary>
	/// The fire rate real.
	/// </summary>
	public float fireRateReal = 0.5f;
	/// <summary>
	/// The fire rate boost.
	/// </summary>
	public float fireRateBoost = 0.2f;
	/// <summary>
	/// The normal head.
	/// </summary>
	public Sprite normalHead;
	private SpriteRenderer ren;
	/// <summary>
	/// The Sprite renderer for the the fire.
	/// </summary>
	public SpriteRenderer renFire;
	/// <summary>
	/// The weapon auto.
	/// </summary>
	public Sprite weaponAuto;
	/// <summary>
	/// Determines if is auto fire.
	/// </summary>
	/// <c>true</c> if auto; otherwise, <c>false</c>.
	public bool auto = true;
	private bool soundOff;
	private float lastFire;
	/// <summary>
	/// The animation fire.
	/// </summary>
	public Animator animFire;
	private bool onFire = false;
	private LayerMask layerMask;

	void Awake()
	{
		// Bit mask for the "Enemies" layer, so the auto-mode raycast ignores every other layer.
		this.layerMask = 1 << LayerMask.NameToLayer("Enemies");
		// Needs a sibling object named "Header"; its sprite is reset to normalHead when a boost
		// ends.
		this.ren = this.transform.parent.Find("Header").GetComponent<SpriteRenderer>();
		this.anim = this.transform.root.gameObject.GetComponent<Animator>();

		// Only a stored value of 1 mutes the gun; a missing key reads as 0 and leaves sound on.
		if (PlayerPrefs.GetInt("soundOff") == 1)
		{
			this.soundOff = true;
		}
		else
		{
			this.soundOff = false;
		}
	}

	public void stopFire()
	{
		// Clears the animator flag once per release of Space, not on every frame.
		if (this.onFire)
		{
			this.onFire = false;
			this.animFire.SetBool("ShootAutoOnce",false);
		}
	}

	public void fire()
	{
		float inputGun = CrossPlatformInput.GetAxis("Mouse X");
		// Dead zone: input between -0.01 and 0.01 selects ShootType 0.
		if (inputGun != 0 && (inputGun > 0.01F || inputGun < -0.01F))
		{
			this.anim.SetInteger("ShootType", 1);
		}
		else
		{
			this.anim.SetInteger("ShootType", 0);
		}
		// onFire keeps ShootAutoOnce from being set again until stopFire clears it.
		if (inputGun != 0 && this.auto && !this.onFire)
		{
			this.animFire.SetBool("ShootAutoOnce",true);
			this.onFire = true;
		}
		if (this.auto)
		{
			// A lastAudio of 0 means no sound yet. With audioRate 0.08, a sound at time 3.00
			// blocks the next one until 3.08.
			if (this.lastAudio == 0 || Time.time >= this.lastAudio)
			{
				this.lastAudio = Time.time + this.audioRate;
				if (!this.soundOff)
				{
					if (this.useAudioPool)
					{
						// Plays the first idle source; if every source is busy, this call makes no
						// sound.
						for (int i = 0; i < this.audios.Length; i++) 
						{
							if (!this.audios [i].isPlaying) {
								this.audios [i].Play ();
								break;
							}
						}
					}
					else
					{
						this.audioGun.Play();
					}
				}
			}
		}
		// Same throttling for shots: fireRate is 0.5 normally and 0.2 during a boost.
		if (this.lastFire == 0 || Time.time >= this.lastFire)
		{
			this.lastFire = Time.time + this.fireRate;

			if (inputGun != 0)
			{
				if (inputGun > 0.01F || inputGun < -0.01F)
				{
					float speedAnim = 0.0F;
					float rotation = 0.0F;
					int orientation = 0;

					// Positive input shoots right with no rotation; negative input shoots left,
					// rotated 180 degrees with negated speed.
					if (inputGun > 0.0F)
					{
						rotation = 0.0F;
						speedAnim = this.speed;
						orientation = 1;
					}
					else
					{
						rotation = 180.0F;
						speedAnim = -this.speed;
						orientation = -1;
					}

					if (!this.auto)
					{
						// If the pool returns no object, no rocket is launched, but the rocket
						// sound still plays.
						GameObject obj = ObjectPool.instance.GetObjectForType(this.rocket.name, true);
						
						if (obj)
						{
							Vector3 pos = this.transform.position;
							pos.y += 0.13F;
							obj.name = this.rocket.name;
							obj.transform.position = pos;
							obj.rigidbody2D.velocity = new Vector2(speedAnim, 0);
							obj.rigidbody2D.angularVelocity = 0.0F;
							obj.transform.rotation = Quaternion.Euler(new Vector3(0.0F, 0.0F, rotation));
						}

						if (!this.soundOff)
						{
							if (this.useAudioPool)
							{
								for (int i = 0; i < this.audiosRocket.Length; i++) 
								{
									if (!this.audiosRocket [i].isPlaying) {
										this.audiosRocket [i].Play ();
										break;
									}
								}
							}
							else
							{
								this.audioRocket.Play();
							}
						}
					}
					else
					{						
						// Hitscan up to 10 units in the facing direction.
						RaycastHit2D hit = Physics2D.Raycast(this.transform.position, orientation * Vector2.right, 10.0F, this.layerMask);
						
						if (hit.collider != null)
						{
							Enemy enemy = hit.collider.GetComponent<Enemy>();

							// Enemies that are already dead are not hurt again.
							if (!enemy.dead)
							{
								enemy.Hurt();
							}
						}
					}
				}
			}
		}
	}

	public AudioSource[] audios;
	public AudioSource[] audiosRocket;
	public AudioSource audioGun;
	public AudioSource audioRocket;
	
	public bool useAudioPool = true;
	
	public PlayerControl pc;

	void Update () {
		// Fires on every frame Space is held; fire's timers limit the actual rate.
		if (Input.GetKey(KeyCode.Space))
		{
			this.fire();
		}
		else if (Input.GetKeyUp(KeyCode.Space))
		{
			this.stopFire();
		}
		// speedBoostToTime is an absolute Time.time deadline, and 0 means no boost.
		if (Time.time <= this.speedBoostToTime && this.speedBoostToTime != 0)
		{
			this.fireRate = this.fireRateBoost;
			Time.timeScale = 1f;
		}
		else
		{
			this.fireRate = this.fireRateReal;

			// Runs only once after a boost expires, because it sets speedBoostToTime back to 0.
			if (this.speedBoostToTime > 0)
			{
				this.speedBoostToTime = 0;
				this.ren.sprite = this.normalHead;
				this.renFire.sprite = this.weaponAuto;
				this.auto = true;
				Time.timeScale = 1f;
			}
		}
	}
}
