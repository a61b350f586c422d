/*
 * Drives a level's enemy and cake spawning and runs enemy behaviour each physics step. Start reads
 * per-level spawn settings from a table indexed by the loaded scene, gathers the active child
 * spawners under spawnerEnemies and spawnerCakes, and caches player components. Update spawns
 * enemy waves on a shrinking timeout, relocates the cake, shows its countdown and aims the cake
 * and bonus arrows. FixedUpdate turns, moves and attacks with each cached Enemy and hands dead
 * ones to EnemyDeath. Enemies come from and return to ObjectPool, and spawnedEnemies counts live
 * ones per enemyIndex so spawning respects maxMayBeSpawned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AssemblyCSharp;

public class mobController : MonoBehaviour
{
		public GameObject cake;
		private Transform targetCake;
		private Transform targetBonus;
		private Transform arrowCake;
		private Transform arrowBonus;
		public GameObject soul;
		/// <summary>
		/// Time at which the current cake expires; once passed, Update places a new cake, and while
		/// it is still ahead the HUD timer counts down to it.
		/// </summary>
		[HideInInspector]
		public float cakeSpawnedTime;
		public bool
				cakeCanBeSpawned = true;
		public float
				cakeLifetime = 45f;

		public GameObject[]	enemies;
		public GameObject[] enemiesOther;
		public GameObject[] helpers;
		private GameObject sc, scCake;
		//spawners mass and counters
		private Transform[]	spawners;
		private Transform[]	cakeSpawners;
		/// <summary>
		/// Marks spawners already used during one spawnEnemy call, so a wave never puts two mobs on
		/// one spawner; cleared at the end of every call.
		/// </summary>
		private bool[]	spawned;
		private float lastSpawn;
		private float lastSpawnBonus;
		private int	cntActive;
		private int	cntActiveCakes;
		private	GameObject player;
		/// <summary>
		/// Per-type caps; they must be at least as long as enemies, because spawnEnemy indexes them
		/// with the same type index.
		/// </summary>
		public	int []	maxMayBeSpawned;
		public	int []	spawnedEnemies;
		public	int []	maxMayBeSpawnedHelpers;
		public	int []	spawnedHelpers;
		/// <summary>
		/// Once the cached enemy list holds more than this many entries, spawning a new enemy culls
		/// the one farthest from the player.
		/// </summary>
		private int limitEnemiesOnLevel = 16;
		/// <summary>
		/// Set after each spawn so the eol cache is rebuilt from objects tagged Enemy before it is
		/// next used.
		/// </summary>
		private	bool rebuildEol = true;
		public Enemy[] eol;
		public	Camera	cam;
		private	PlayerControl playerControl;
		private PlayerHealth playerHealth;
		private Transform pt;
		//cake counter
		public Score score;
		private bool soundOff;
		public Text timerText;
		public Text timerShadowText;
		/// <summary>
		/// Last whole-second value shown on the timer, so the text is rebuilt only when it changes;
		/// -1 marks the timer as cleared after the cake limit is reached.
		/// </summary>
		private float lastDif;
		private int realCore;
		
		private newControls nc;
		
		private spawnParam [] sp;
		void Start()
		{
				nc = GameObject.Find("newControls").GetComponent<newControls>();
				
				// Spawn settings per scene index (mobs per wave, seconds between waves, seconds
				// between bonus helpers). Only slots 2 to 31 are filled, so the scene index read
				// below must fall in that range.
				sp = new spawnParam[32];
				sp[2] = new spawnParam(1,4.00f,8.00f);
				sp[3] = new spawnParam(1,2.5f,12.00f);
				sp[4] = new spawnParam(1,2.5f,12.00f);
				
				sp[5] = new spawnParam(2,2.5f,12.00f);
				sp[6] = new spawnParam(2,2.5f,12.00f);
				sp[7] = new spawnParam(2,3.2f,12.00f);
				sp[8] = new spawnParam(2,3.2f,12.00f);
				sp[9] = new spawnParam(2,3.2f,12.00f);
				
				sp[10] = new spawnParam(2,2.7f,12.00f);
				sp[11] = new spawnParam(2,2.7f,12.00f);
				sp[12] = new spawnParam(2,3.5f,12.00f);
				sp[13] = new spawnParam(2,3.5f,12.00f);
				sp[14] = new spawnParam(2,3.5f,8.00f);
				
				sp[15] = new spawnParam(2,3.5f,12.00f);
				sp[16] = new spawnParam(2,3.0f,12.00f);
				sp[17] = new spawnParam(2,3.5f,12.00f);
				sp[18] = new spawnParam(2,3.5f,12.00f);
				sp[19] = new spawnParam(2,3.5f,12.00f);
				
				sp[20] = new spawnParam(2,3.5f,12.00f);
				sp[21] = new spawnParam(2,3.5f,8.00f);
				sp[22] = new spawnParam(2,3.5f,10.00f);
				sp[23] = new spawnParam(2,3.5f,10.00f);
				sp[24] = new spawnParam(2,3.5f,10.00f);
				
				sp[25] = new spawnParam(2,3.5f,10.00f);
				sp[26] = new spawnParam(2,3.5f,10.00f);
				sp[27] = new spawnParam(2,3.0f,10.00f);
				sp[28] = new spawnParam(2,3.0f,10.00f);
				sp[29] = new spawnParam(2,3.0f,10.00f);
				
				sp[30] = new spawnParam(2,3.0f,10.00f);
				sp[31] = new spawnParam(2,3.0f,8.00f);
				
				spawnAtOnce = sp[Application.loadedLevel].spawnAtOnce;
				spawnTimeout = sp[Application.loadedLevel].spawnTimeout;
				spawnBonusTimeout = sp[Application.loadedLevel].spawnBonusTimeout;
				
		player = GameObject.FindGameObjectWithTag("Player");
		playerControl = player.GetComponent<PlayerControl>();
		playerControl.getLevels();
		// Group coreId brings enemy types 0..coreId+1, so realCore+1 is the exclusive upper bound
		// used when picking a random enemy type.
		realCore = playerControl.coreId+1;
		Debug.Log("playerControl " + realCore);
		
		cam = GameObject.Find("mainCamera").GetComponent<Camera>();
		timerText = GameObject.Find("Timer").GetComponent<Text>();
		timerShadowText = GameObject.Find("TimerShadow").GetComponent<Text>();
		score = GameObject.Find("ScoreShadow").GetComponent<Score>();
		updateCameraPos();
		
			
		int k;
		spawnedEnemies = new int[enemies.Length];
		for(k = 0; k < enemies.Length; k++)
		{
			spawnedEnemies[k] = 0;
		}
		spawnedHelpers = new int[helpers.Length];
		for(k = 0; k < helpers.Length; k++)
		{
			spawnedHelpers[k] = 0;
		}

		// Scene 2 gets a 16 second wait before the first wave; every other level waits 2 seconds.
		if(Application.loadedLevel == 2)
		{
			lastSpawn = Time.time + 16f;
		}
		else
		{
			lastSpawn = Time.time + 2f;
		}
		
		arrowCake = GameObject.Find("ArrowBoxCake").transform;
		arrowBonus = GameObject.Find("ArrowBoxBonus").transform;
		pt = player.transform;
		playerHealth = player.GetComponent<PlayerHealth>();
		hideBonusArrow();
		
		if(PlayerPrefs.GetInt("soundOff") == 1)
		{
			soundOff = true;
		}
		else
		{
			soundOff = false;
		}
		
		sc = GameObject.Find("spawnerEnemies");
		scCake = GameObject.Find("spawnerCakes");
		
		// Counts active spawner children first so the arrays below can be sized exactly; inactive
		// children are skipped here and in the fill loops.
		foreach(Transform s in sc.transform)
		{
			if(s.gameObject.activeSelf)
			{
				cntActive++;
			}
		}
		foreach(Transform s in scCake.transform)
		{
			if(s.gameObject.activeSelf)
			{
				cntActiveCakes++;
			}
		}
		// A wave can't use more spawners than exist, since each spawner takes at most one mob per
		// wave.
		if(cntActive < spawnAtOnce)
		{
			spawnAtOnce = cntActive;
		}
		
		cakeSpawners = new Transform[cntActiveCakes];
				spawners = new Transform[cntActive];
		spawned = new bool[cntActive];
		
		
		int i = 0;
		// Arrays are filled in hierarchy order; a spawner's position here is the index used by
		// spawned and by spawnEnemy's distance arrays.
		foreach(Transform s in sc.transform)
		{
			if(s.gameObject.activeSelf)
			{
				spawners[i] = s;
				spawned[i] = false;
				i++;
					
			}
		}
		
		i = 0;
		foreach(Transform s in scCake.transform)
		{
			if(s.gameObject.activeSelf)
			{
				cakeSpawners[i] = s;
				i++;
			}
		}
	}
		/// <summary>
		/// Refreshes the camera's bottom-left and top-right world corners used by onScreen; Update
		/// calls it before spawning so the test follows the moving camera.
		/// </summary>
		private void	updateCameraPos()
		{
				camBL = cam.ScreenToWorldPoint(new Vector3(0, 0, 0));
				camTR = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		}
		
		private Vector3	camBL = Vector3.zero;
		private Vector3	camTR = Vector3.zero;
		/// <summary>
		/// Indices of the last three cake spawners used; spawnCake skips the previous two so the
		/// cake does not return to a recent spot. -1 means none yet.
		/// </summary>
		private int prevCakePos = -1;
		private int prevPrevCakePos = -1;
		private int currentCakePos = -1;
		
		/// <summary>
		/// Inclusive test against the cached corners; only x and y are compared.
		/// </summary>
		private	bool onScreen(Vector3 p)
		{
				if(p.x >= camBL.x && p.x <= camTR.x
					&& p.y >= camBL.y && p.y <= camTR.y)
				{
					return true;
				}
				return false;
		}
		
		void Update()
		{
				updateCameraPos();
				// While the end menu is up or player control is stopped, no spawning, timer or
				// arrow work happens.
				if(nc.endMenuShown || playerControl.stopControls)
				{
						return;
				}
				
				//enemies spawn
				if(Time.time > lastSpawn)
				{
						// The next wave is scheduled with the current timeout; spawnEnemy then
						// shrinks spawnTimeout, so the wave after that comes slightly sooner.
						lastSpawn = Time.time + spawnTimeout;
						spawnEnemy();
				}
				
				//cake spawn	
				if(cakeCanBeSpawned && Time.time > cakeSpawnedTime
					&& score.counter < score.cakesLimit)
				{
						spawnCake();
				}
				
				if(Time.time < cakeSpawnedTime && score.counter < score.cakesLimit)
				{
						//updateCake
						float dif = (int)(cakeSpawnedTime - Time.time + 1);
						if(lastDif != dif)
						{
								lastDif = dif;
								int min = (int)dif/60;
								int sec = (int)dif%60;
								string ms = min.ToString();
								string ss = sec.ToString();
								if(min < 10)
								{
										ms = "0" + ms;
								}
								if(sec < 10)
								{
										ss = "0" + ss;
								}
								timerText.text = ms+":"+ss;
								timerShadowText.text = timerText.text;
						}
				}
				else if(score.counter >= score.cakesLimit && lastDif != -1)
				{
						lastDif = -1;
						timerText.text = string.Empty;
						timerShadowText.text = timerText.text;
				}


				//arrows for cake
				if(targetCake != null)
				{	
						if(playerControl.visibleCakeArrow)
						{
								Vector3 diff = targetCake.position - arrowCake.position;
								float ang = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
								
								// When the player faces left the angle is mirrored about the
								// vertical: 270 - (a - 270) is 540 - a, the same heading as 180 -
								// a, so 30 degrees becomes 150.
								if(!playerControl.facingRight)
								{
										float difDeg = ang - 270;					
										ang = 270 - difDeg;
								}
								arrowCake.rotation = Quaternion.Euler(0f, 0f, ang);
						}
						{
								Vector3 diff = targetCake.position - arrowCake.position;
								float dist = diff.sqrMagnitude;
								if(dist <= 36 && playerControl.visibleCakeArrow)
								{
										playerControl.visibleCakeArrow = false;
										arrowCake.gameObject.SetActive(false);
										targetCake.GetComponent<cake>().setActiveArrow(true);
								}
								else if(!playerControl.visibleCakeArrow && dist > 36)
								{
										playerControl.visibleCakeArrow = true;
										arrowCake.gameObject.SetActive(true);
										targetCake.GetComponent<cake>().setActiveArrow(false);
								}
						}
				}
				
				//arrows for bonus
				if(targetBonus != null)
				{	
						if(playerControl.visibleBonusArrow)
						{
								Vector3 diff = targetBonus.position - arrowBonus.position;
								float ang = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
								
								if(!playerControl.facingRight)
								{
										float difDeg = ang - 270;
										ang = 270 - difDeg;
								}
	
								arrowBonus.rotation = Quaternion.Euler(0f, 0f, ang);
						}
						// Same 6-unit hand-over for the bonus target, using the Pickup's own
						// arrow.
						Vector3 diff2 = targetBonus.position - arrowBonus.position;
						float dist2 = diff2.sqrMagnitude;
						if(dist2 <= 36 && playerControl.visibleBonusArrow)
						{
								playerControl.visibleBonusArrow = false;
								arrowBonus.gameObject.SetActive(false);
								targetBonus.GetComponent<Pickup>().setActiveArrow(true);
								
						}
						else if(!playerControl.visibleBonusArrow && dist2 > 36)
						{
								playerControl.visibleBonusArrow = true;
								arrowBonus.gameObject.SetActive(true);
								targetBonus.GetComponent<Pickup>().setActiveArrow(false);
						}
					
				}
		}
		
		/// <summary>
		/// Re-shows the cake arrow and sets the flag Update checks before aiming it.
		/// </summary>
		public void returnArrow()
		{
				playerControl.visibleCakeArrow = true;
				arrowCake.gameObject.SetActive(true);
		}
		
		public void returnBonusArrow()
		{
				playerControl.visibleBonusArrow = true;
				arrowBonus.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// Targets the first object tagged Pickups if one exists; otherwise clears the visible flag
		/// and hides the bonus arrow, leaving targetBonus as it was.
		/// </summary>
		public void hideBonusArrow()
		{
				GameObject []  p = GameObject.FindGameObjectsWithTag("Pickups");
				if(p.Length > 0)
				{
						targetBonus = p[0].transform;
				}
				else
				{
						playerControl.visibleBonusArrow = false;
						arrowBonus.gameObject.SetActive(false);
				}
		}
		
		/// <summary>
		/// Places the cake at one of the three spawners farthest from the player, skipping the
		/// previous two positions, picked at random. For squared distances [4, 25, 9, 16] with
		/// previous position 1, the picks are 3, 2 and 0, and one of them is used.
		/// </summary>
		private void	spawnCake()
		{
				Vector3 pp = player.transform.position;
				float [] distList = new float[cntActiveCakes];
				int k;
				for(k = 0; k < cntActiveCakes; k++)
				{
						Vector3 d = pp - cakeSpawners[k].position; 
						distList[k] = d.sqrMagnitude; 
				}
				int [] pos = new int[3];
				for(k = 0; k < pos.Length; k++)
				{
						pos[k] = -1;
				}
				int listLen = pos.Length;
				for(k = 0; k < pos.Length; k++)
				{
						float md = -1;
						int p;
						int dc;
						for(p = 0; p < cntActiveCakes; ++p)
						{
								bool select = true;
								for(dc = 0; dc < pos.Length; dc++)
								{	
										if(pos[dc] == p)
										{
												select = false;
										}
								}
								
								if(distList[p] != -1 && select && prevCakePos != p && prevPrevCakePos != p)
								{
										// Ties keep the lower index, because only a strictly
										// larger distance replaces the pick.
										if(md == -1 || distList[p] > md)
										{
												pos[k] = p;
												md = distList[p];
										}
								}
						}
						// Once a round finds no candidate, every later round also fails, so the
						// valid picks are always the first listLen entries and the random index
						// below stays within them.
						if(pos[k] == -1)
						{
							listLen--;
						}
				}
		
				// With no candidates listLen is 0, Random.Range(0, 0) returns 0 and pos[0] is -1,
				// so nothing spawns.
				int rcp = UnityEngine.Random.Range(0, listLen);
				int cp = pos[rcp];
				
		if(cp >= 0)
		{
				// History shifts only when the older slot holds a real index; then the new spawner
				// is recorded.
				if(prevCakePos >= 0)
				{
						prevPrevCakePos = prevCakePos;
				}
				if(currentCakePos >= 0)
				{
						prevCakePos = currentCakePos;
				}
				currentCakePos = cp;
				
				// The next relocation time and the cake's own lifetime are set to the same moment.
				cakeSpawnedTime = Time.time + cakeLifetime;
				GameObject obj = ObjectPool.instance.GetObjectForType(cake.name, true);
				if(obj)
				{
						obj.name = cake.name;
						cake c = obj.GetComponent<cake>();
						c.lifetime = cakeSpawnedTime;
						// Pooled cakes are reused, so HP, the dead flag and velocity are reset on
						// each spawn.
						c.HP = c.maxHP;
						c.dead = false;
						obj.transform.position = cakeSpawners[cp].position; 
						targetCake = obj.transform;	
						obj.rigidbody2D.velocity = Vector2.zero;
				}
		}
		
		}
		
		/// <summary>
		/// Each physics step this rebuilds the enemy cache if flagged. For each live cached enemy
		/// it then turns it toward the player when they share a height band, runs type-specific
		/// attacks, sets its horizontal velocity and starts its death once HP has run out.
		/// </summary>
		void	FixedUpdate()
		{			
				if(rebuildEol)
				{
						// Slots stay null when a tagged object has no Enemy component; the loop
						// below skips them.
						GameObject []arr = GameObject.FindGameObjectsWithTag("Enemy");
						eol = new Enemy[arr.Length];
						int q = 0;
					
						foreach(GameObject g in arr)
						{
								Enemy ef = g.GetComponent<Enemy>();
								if(ef != null)
								{
										eol[q] = ef;
										q++;
								}	
						}
						rebuildEol = false;
				}
				
				if(playerControl.stopControls || eol.Length == 0)
				{
						return;
				}
			
				foreach(Enemy e in eol)
				{
						if(e == null)
						{
								continue;
						}
						float ypl = Mathf.Abs(pt.position.y - e.transform.position.y);
						float xpl = Mathf.Abs(pt.position.x - e.transform.position.x);
						
						// direction 1 moves an enemy toward negative x (see the velocity line
						// below), so it flips when the player is to its right; direction -1 flips
						// when the player is to its left. Vikings and fired enemies turn only
						// within 0.75 vertical units, the boss within 0.5.
						if(e.enemyType == Achive.TYPE_KILL_VIKING
							|| e.enemyType == Achive.TYPE_KILL_FIRED)
						{
								if(e.direction == 1)
								{
										if(pt.position.x > e.transform.position.x
												&& ypl < 0.75f)
										{
												e.Flip();
										}
								} 
								else if(e.direction == -1)
								{
										if(pt.position.x < e.transform.position.x
												&& ypl < 0.75f)
										{
												e.Flip();	
										}	
								}
						}
						else if(e.enemyType == Achive.TYPE_KILL_BOSS)
						{
								if(e.direction == 1)
								{
										if(pt.position.x > e.transform.position.x
												&& ypl < 0.5f)
										{
												e.Flip();
										}
								} 
								else if(e.direction == -1)
								{
										if(pt.position.x < e.transform.position.x
												&& ypl < 0.5f)
										{
												e.Flip();	
										}	
								}
						}
						else if(e.enemyType == Achive.TYPE_KILL_SECURITY)
						{
								// timer counts time since the last shot. Within 0.56 vertical
								// units the security enemy fires once timer exceeds fireRate and
								// speeds up to 3; otherwise it walks at 2.
								e.timer += Time.deltaTime;
								if(ypl < 0.56f)
								{
										if(e.timer > e.fireRate)
										{
												e.timer = 0f;
												e.anim.SetTrigger("SecurityShoot");
												e.damagePlayer = true;
										}
										if(e.direction == 1)
										{
												if(pt.position.x > e.transform.position.x
														&& ypl < 0.75f)
												{
														e.Flip();
												}
										} 
										else if(e.direction == -1)
										{
												if(pt.position.x < e.transform.position.x
														&& ypl < 0.75f)
												{
														e.Flip();	
												}	
										}
										e.moveSpeed = 3f;
								}
								else
								{
										e.moveSpeed = 2f;
								}
								// The shot lands 0.7 s after the trigger, and only if the player
								// is then within 2 units on both axes. damagePlayer is cleared the
								// same step, so each shot can hurt at most once.
								if(ypl < 2f && xpl < 2f && e.timer > 0.7f && e.damagePlayer)
								{
									playerHealth.stickDamage (e.transform);
								}
								if(e.timer > 0.7f)
								{
										e.damagePlayer = false;
								}
						}
						else if(e.enemyType == Achive.TYPE_KILL_SECRETARY)
						{
								// The secretary cycles walk, stop, scream, walk. It stops when the
								// player is within 0.3 vertical and 5 horizontal units and
								// screamRate has passed, screams after screamStopWait, then walks
								// again after screamWait. While stop is set, the velocity check
								// below also halts its motion.
								e.timer += Time.deltaTime;
								if(ypl < 0.3f && xpl < 5f && !e.stop && e.timer > e.screamRate)
								{
										e.timer = 0f;
										e.anim.SetTrigger("SecretaryIdle");
										e.stop = true;
								}
								if(e.stop)
								{
										if(!e.scream)
										{
												if(e.timer > e.screamStopWait)
												{
														e.timer = 0f;
														e.anim.SetTrigger("SecretaryScream");
														e.audio.clip = e.screamAudio;
														if(!soundOff && !e.audio.isPlaying)
														{
																e.audio.Play();
														}
														e.scream = true;
														e.explosionFX.Play();
														// The scream hurts only when the player is within 5
														// units on both axes at that moment.
														if(ypl < 5f && xpl < 5f)
														{
																playerHealth.distanceDamage (e.transform);
														}
												}
										}
										else
										{
												if(e.timer > e.screamWait)
												{
														e.timer = 0f;
														e.anim.SetTrigger("SecretaryWalk");
														e.scream = false;
														e.stop = false;
												}
										}
								}
								if(ypl < 0.3f)
								{			
										if(e.direction == 1)
										{
												if(pt.position.x > e.transform.position.x)
												{
														e.Flip();
												}
										} 
										else if(e.direction == -1)
										{
												if(pt.position.x < e.transform.position.x)
												{
														e.Flip();	
												}	
										}
								}
						} 
						else
						{
								// Other types only turn, within 0.56 vertical units.
								if(ypl < 0.56f)
								{
									if(e.direction == 1)
									{
											if(pt.position.x > e.transform.position.x)
											{
														e.Flip();
											}
									} 
									else if(e.direction == -1)
									{
											if(pt.position.x < e.transform.position.x)
											{
														e.Flip();	
											}	
									}
								}
						}
						if(!e.hurtStop && !e.stop && !e.dead)
						{
			
								// Negated so direction 1 moves toward negative x; vertical
								// velocity is kept so gravity still acts.
								e.rigidbody2D.velocity = new Vector2(e.direction * e.moveSpeed * -1 * e.speedModificator, e.rigidbody2D.velocity.y);
						} 
						
						if(e.HP <= 0 && !e.dead)
						{
								EnemyDeath(e, false);
						}
				}
		}
		
		/// <summary>
		/// The dead flag makes a second call on the same enemy do nothing. simple returns it to the
		/// pool at once with no reward, as spawnEnemy does when culling. Otherwise kill counters
		/// and score are credited, a soul is dropped, and the body is knocked away from the player
		/// and pooled after 2 seconds.
		/// </summary>
		public void EnemyDeath(Enemy e, bool simple)
		{
				if(!e.dead)
				{
				e.dead = true;
				if(e.explosionFX != null)
				{
						if(e.explosionFX.isPlaying)
						{
								e.explosionFX.Stop();
						}
				}
						if(simple)
						{
								retEn(e);
						} 
						else
						{
								playerControl.achivs.incCurrentVal(e.enemyType, 1);
								playerControl.achivs.incCurrentVal(Achive.TYPE_KILL_TOTAL, 1);
								playerControl.killed = true;
						
								score.incScoreLevel(e.enemyType);
			
								GameObject obj = ObjectPool.instance.GetObjectForType(soul.name, true);
								if(obj)
								{
										obj.name = soul.name;
										obj.transform.position = e.transform.position;
								}
								e.rigidbody2D.fixedAngle = false;

								// Knock-back points away from the player. x becomes -19 when the
								// enemy is left of the player and +19 otherwise, y is 16, and the
								// vector is scaled by 55, giving -1045 or 1045 on x and 880 on y.
								Vector3 force = pt.position;
								e.rigidbody2D.velocity = Vector2.zero;
								if(e.transform.position.x < pt.position.x)
								{
										force.x = -19f;
										e.rigidbody2D.AddTorque(120f);
								}
								else
								{
										force.x = 19f;
										e.rigidbody2D.AddTorque(-120f);
								}
								force.y = 16;
						
								//colliders become triggers
								Collider2D [] cs = e.GetComponents<Collider2D>();
								foreach(Collider2D c in cs)
								{
										c.isTrigger = true;
								}
								e.rigidbody2D.AddForce(force * 55);
								StartCoroutine(returnToPool(e, 2.0f));
				
								//SOUND
								int rp = UnityEngine.Random.Range(0, e.deathClips.Length);
								e.audio.clip = e.deathClips[rp];
						
								if(!soundOff && !e.audio.isPlaying)
								{
										e.audio.Play();
								}
						}
				}
		}
		
		IEnumerator returnToPool(Enemy e, float waitTime)
		{
				yield return new WaitForSeconds(waitTime);
				retEn(e);
		}
		
		/// <summary>
		/// Undoes what EnemyDeath changed (trigger colliders, spin, free rotation), resets HP and
		/// direction, releases one slot for its enemyIndex, then pools it. It pairs with the
		/// increment in spawnEnemy, so it should run once per spawn.
		/// </summary>
		private void retEn(Enemy e)
		{
				Collider2D [] cs = e.GetComponents<Collider2D>();
				foreach(Collider2D c in cs)
				{
						c.isTrigger = false;
				}
				e.rigidbody2D.velocity = Vector2.zero;
				e.rigidbody2D.angularVelocity = 0f;
				e.transform.rotation = Quaternion.Euler(Vector3.zero);
				e.rigidbody2D.fixedAngle = true;
				spawnedEnemies[e.enemyIndex]--;
				e.HP = e.maxHP;
				e.direction = 1f;
				ObjectPool.instance.PoolObject(e.gameObject);
				
		}
		
		/// <summary>
		/// Places one wave, each mob on the nearest eligible spawner not yet used this call. First
		/// it places up to spawnAtOnce enemies, then, if the bonus timer has elapsed, up to
		/// spawnAtOnceBonus helpers. Afterwards the wave timeout shrinks.
		/// </summary>
		private void spawnEnemy()
		{
				bool bonusHelper = false;
				// The bonus timer is rescheduled whenever it has elapsed, even if no helper ends
				// up placed.
				if(Time.time > lastSpawnBonus)
				{
						lastSpawnBonus = Time.time + spawnBonusTimeout;
						bonusHelper = true;
				}
				Vector3 pp = player.transform.position;
				int plen = 0;
				int plenB = 0;
				float [] distList = new float[cntActive];
				bool [] isOnScreen = new bool[cntActive];
				for(int k = 0; k < cntActive; k++)
				{
						isOnScreen[k] = onScreen(spawners[k].position); 
						if(!isOnScreen[k])
						{
								// Spawners on screen or below the player get -1 and are never
								// chosen.
								if(pp.y <= spawners[k].position.y)
								{
										Vector3 d = pp - spawners[k].position; 
										distList[k] = d.sqrMagnitude; 
								}
								else
								{
										distList[k] = -1;
								}
						}
						else
						{
								distList[k] = -1;
						}
				}
		// Iterations place enemies until plen reaches spawnAtOnce, then helpers. plen counts
		// spawners taken, so a spawner whose type pick fails still counts toward the wave.
		for(int p2 = 0; p2 < spawnAtOnce + spawnAtOnceBonus; p2++)
		{
				if(plen < spawnAtOnce)
				{
						float mx = -1;
						int pos = -1;
						for(int p = 0; p < cntActive; p++)
						{
								
								if(!spawned[p] && !isOnScreen[p])
								{
										if(distList[p] != -1)
										{
												if(mx == -1 || distList[p] < mx)
												{
														pos = p;
														mx = distList[p];
												}
										}
								}
						}
						if(pos >= 0)
						{
								plen++;
								spawned[pos] = true;
							
								int rt = UnityEngine.Random.Range(0, realCore+1);//try to spawn new mobs
								// If the random type is at its cap, the lowest index still under
								// cap is used; that search covers all of enemies, not only the
								// random range.
								if(spawnedEnemies[rt] >= maxMayBeSpawned[rt])
								{
										for(int p1 = 0; p1 < enemies.Length; p1++)
										{
												if(spawnedEnemies[p1] < maxMayBeSpawned[p1])
												{
														rt = p1;
														break;
												}
										}
								}
								if(spawnedEnemies[rt] < maxMayBeSpawned[rt])//find first enemie spawn if all mayBeSpawned
								{
										string prefabName = enemies[rt].name;
										// Values 75 to 99 out of 0 to 99 choose the alternate
										// prefab, a 25% chance when one is set; either way the
										// object takes the base enemy's name.
										int randEnSpawn = UnityEngine.Random.Range(0, 100);
										if(randEnSpawn >= 75 && enemiesOther[rt] != null)
										{
												prefabName = enemiesOther[rt].name;
										}
										GameObject obj = ObjectPool.instance.GetObjectForType(prefabName, true);
										if(obj)
										{
												obj.name = enemies[rt].name;
												obj.transform.position = spawners[pos].position; 
												obj.rigidbody2D.velocity = Vector2.zero;
												Enemy enemy = obj.GetComponent<Enemy>();
												enemy.dead = false;
												enemy.stop = false;
												enemy.hurtStop = false;
												// Counted by the component's enemyIndex, the same
												// index retEn decrements.
												spawnedEnemies[enemy.enemyIndex]++;
												
												//KILL exceeds enemy
												if(rebuildEol)
												{
														GameObject [] arr = GameObject.FindGameObjectsWithTag("Enemy");
														eol = new Enemy[arr.Length];
														int q = 0;
						
														foreach(GameObject g in arr)
														{
																Enemy ef = g.GetComponent<Enemy>();

																if(ef != null)
																{
																		eol[q] = ef;
								
																		q++;
																}	
														}
														rebuildEol = false;
												}
												
												if(eol.Length > limitEnemiesOnLevel)//16 enemies on level overflow, dies from far distances enemies
												{
														float maxDist = -1;
														Enemy deleteEnemy = null;
														foreach(Enemy ef in eol)
														{
																if(ef == null)
																{
																		continue;
																}
																Vector3 dd = pt.position - ef.transform.position;
																float dist = dd.sqrMagnitude; 
																if(dist > maxDist)
																{
																		maxDist = dist;
																		deleteEnemy = ef;
																}
														}
														// Culls only when the farthest enemy is more than 5
														// units away (squared distance 25); it takes the
														// simple path, so no score is given.
														if(maxDist != -1 && maxDist > 25)
														{
																EnemyDeath(deleteEnemy, true);
														}
												}
												// The new enemy joins the cache at the next rebuild.
												rebuildEol = true;
										}
								}
						}
				}
				else if(bonusHelper && plenB < spawnAtOnceBonus)
				{
						float mx = -1;
						int pos = -1;
						for(int p = 0; p < cntActive; p++)
						{
				
								if(!spawned[p] && !isOnScreen[p])
								{
										if(distList[p] != -1)
										{
												if(mx == -1 || distList[p] < mx)
												{
														pos = p;
														mx = distList[p];
												}
										}
								}
						}
					if(pos >= 0)
					{
							plenB++;
							spawned[pos] = true;
							
							// Same random pick with a lowest-uncapped fallback, limited to
							// helpers; the pooled helper becomes the bonus arrow's target.
							int rt = UnityEngine.Random.Range(0, helpers.Length);//try to spawn new mobs
							if(spawnedHelpers[rt] >= maxMayBeSpawnedHelpers[rt])
							{
									for(int pp1 = 0; pp1 < helpers.Length; pp1++)
									{
											if(spawnedHelpers[pp1] < maxMayBeSpawnedHelpers[pp1])
											{
													rt = pp1;
													break;
											}
									}
							}
							string prefabName = helpers[rt].name;
							
							GameObject obj = ObjectPool.instance.GetObjectForType(prefabName, true);
							if(obj)
							{
									obj.name = helpers[rt].name;
									obj.transform.position = spawners[pos].position; 
									obj.rigidbody2D.velocity = Vector2.zero;
									targetBonus = obj.transform;
									returnBonusArrow();
									spawnedHelpers[rt]++;
							}
					}
					
					
				}
				}
				// Spawners are reserved only within one call.
				for(int p = 0; p < cntActive; p++)
				{
						spawned[p] = false;
				}
				// Each wave shortens the gap by 2.5% while it is above 2.10 s: 3.5 becomes 3.4125,
				// and shrinking stops at the first value at or below 2.10.
				if(spawnTimeout > 2.10f)
				{
						spawnTimeout *= 0.975f;
				}
		}
		
		
		/// <summary>
		/// Per-level spawn settings; the constructor always replaces the field defaults.
		/// </summary>
		class spawnParam
		{
				public int spawnAtOnce = 2;
				public float spawnTimeout = 6f;
				public float spawnBonusTimeout = 12f;
				public spawnParam(int once, float tm, float sbt)
				{
						spawnAtOnce = once;
						spawnTimeout = tm;
						spawnBonusTimeout = sbt;
				}
		}
		
		/// <summary>
		/// Start replaces these defaults with the level's spawnParam, and spawnAtOnce may then drop
		/// to the number of active spawners.
		/// </summary>
		private int spawnAtOnce = 2;
		public	int		spawnAtOnceBonus = 1;
		private float spawnTimeout = 5f;
		private float spawnBonusTimeout = 12f;
}
