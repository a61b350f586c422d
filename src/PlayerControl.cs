/*
 * Controls the player character. Update turns upward vertical input into a jump request, and
 * FixedUpdate sets horizontal velocity, flips the sprite, drives both animators and applies the
 * jump. getLevels builds Levels once and copies coreId, maxKilled and scoreTable from the group
 * whose scene range holds the loaded scene. levelVictory stores the score in nsState and unlocks
 * the next level at 70% of the ns entry. It also raises maxKilled and stars for the current group
 * and saves.
 */
using UnityEngine;
using AssemblyCSharp;
public class PlayerControl : MonoBehaviour
{
		public AudioClip[] jumpClips;
		public AudioClip[] taunts;
		public Levels levels;
		public Score score;
		[HideInInspector] public bool jump,visibleBonusArrow;
		
		public bool soundOff;
		public ParticleSystem useHealth;
		public ParticleSystem useSpeed;
		
		[HideInInspector] public bool facingRight=true;
		public bool canJump=true;
		[HideInInspector] public bool visibleCakeArrow=true;
		public float moveForce = 365f;
		public float maxSpeed = 5f;
		private float jumpForce = 1550f;
		private int tauntIndex;
		public float tauntProbability = 50f;
		public float tauntDelay = 1f;
		
		private Animator anim;
		private Animator animLegs;
	
		public Achivs achivs;
		public bool testWalk,testJump;
		public int testFire=0;
		public bool survivalMode=true;
		public int coreId;
		public float volumeJump=1f;
		public bool stopControls=false;
		public bool canGoToNextLevel;
		public float nextJump=0;
		public int bestScore;
		public string scoreTable=string.Empty;
		public bool canJumpTimeout=true;
		public void getLevels ()
		{
				if (!gotLevels) {
						levels = new Levels ();
						for (int i = 1; i < levels.list.Length; i++) {
								Level level = levels.list [i];
								// Ranges do not overlap, so at most one group matches: scene 9
								// lies in 7 to 11 and gives coreId 1, while scenes 0 and 1 match
								// none and keep the current field values.
								if(Application.loadedLevel>=level.id && Application.loadedLevel<=level.toId){
									coreId=level.coreId;
									bestScore=level.maxKilled;
									scoreTable=level.scoreTable;
								}
						}
						gotLevels = true;
				}
		}
		
		
	private bool gotLevels=false;
		void Start ()
		{
	
				getLevels ();
		
				killed = false;
				if (PlayerPrefs.GetInt ("soundOff") == 1) {
						soundOff = true;
				} else {
						soundOff = false;
				}
		
				score = GameObject.Find ("ScoreShadow").GetComponent<Score> ();
				int survival=PlayerPrefs.GetInt("survival");
			if (survival == 1)
				survivalMode = true;
			else
				survivalMode = false;
				anim = GetComponent<Animator> ();
				animLegs = GameObject.Find ("legs").GetComponent<Animator> ();
		
				achivs = new Achivs ();
		}
		public bool killed=false;
		public void levelVictory ()
		{
				int level = Application.loadedLevel;
		
				// ns and nsState are indexed by scene index minus one, so scene 9 uses entry 8.
				int level2 = level - 1;
	
				if (level2 >= 0 && levels.nsState [level2] <= score.score) {
						levels.nsState [level2] = score.score;
				}
				// The threshold is 70% rounded down: ns[8] is 11, so a stored value of 7 or more
				// unlocks.
				int procent=(int)(levels.ns [level2] * 0.7f);
				if (level2 >= 0 && level2 < levels.ns.Length && levels.nsState [level2] >= procent) {
						canGoToNextLevel = true;
						achivs.levelCompleted(killed);
				}
				for (int i=1; i<levels.list.Length; i++) {
						Level levelObj = levels.list [i];
						if (levelObj.coreId == coreId) {
								if (score.scoreValue > levelObj.maxKilled) {
										levels.list [i].maxKilled = score.scoreValue;
								}
										// stars rises to the position of the scene within its
										// group: id 7 and scene 9 give 3; replaying an earlier one keeps it.
										if (canGoToNextLevel && levels.list [i].stars + levels.list [i].id <= levels.list [i].toId) {
												levels.list [i].stars = Mathf.Max (levels.list [i].stars, level - levels.list [i].id + 1);
										}
										levels.saveState ();
						}
				}
		}
		
		bool leftIsPressed,rightIsPressed;
		
	
	void Update ()
		{
		
				if (stopControls)
						return;
				if (canJump && Time.time >= nextJump) {
			
			
				float vertical = CrossPlatformInput.GetAxis ("Vertical");
				if (vertical > 0.75f) {
						jump = true;
						// Clearing canJump stops the request from repeating every frame while the
						// stick stays up.
						canJump = false; 
						testJump = true;
				}
						
		}
	
	}
		
	void FixedUpdate ()
		{
		
			if (stopControls) {
					rigidbody2D.velocity = Vector2.zero;
					rigidbody2D.angularVelocity=0;
					return;
				}
				float h = 0;
		
				h = CrossPlatformInput.GetAxis ("Horizontal");
				
		
		anim.SetFloat ("Speed", Mathf.Abs (h));
				animLegs.SetFloat ("Speed", Mathf.Abs (h));
		
				// Speed is input times maxSpeed times moveForce: h 0.5 gives 0.5 × 5 × 365 = 912.5
				// with the default values, and vertical velocity is kept.
				rigidbody2D.velocity = new Vector2 (maxSpeed * h * moveForce, rigidbody2D.velocity.y);
				
		// The 0.001 dead zone keeps tiny input from flipping the sprite.
		if (h > 0.001f && !facingRight)
						Flip ();
				else if (h < -0.001f && facingRight)
						Flip ();
		
				if (jump) {
						anim.SetTrigger ("Jump");
						animLegs.SetTrigger ("Jump");
						int i = Random.Range (0, jumpClips.Length);
						
						audio.clip = jumpClips [i];
						if (!soundOff && !audio.isPlaying) {
							audio.Play();
						}
						Vector2 f = new Vector2 (0, jumpForce);
						// Zeroing velocity first makes each jump start from rest, so its height
						// does not depend on earlier falling.
						rigidbody2D.velocity=Vector2.zero;
						rigidbody2D.angularVelocity=0;
						rigidbody2D.AddForce (f);
		
						jump = false;
				}
		
		}
	
	void Flip ()
		{
				facingRight = !facingRight;
				Vector3 scale = transform.localScale;
				scale.x *= -1;
				transform.localScale = scale;
		}
}
