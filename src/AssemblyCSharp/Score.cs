/*
 * Counts cakes toward a per-level limit, keeps a separate point value, and shows both in UI texts.
 * Awake looks up the scene objects and the limit, so it must run before any increment. When the
 * counter reaches the limit, the Victory coroutine compares the better of the stored and current
 * score with 70% of the level's entry. It then shows a victory or defeat banner, locks the
 * controls, waits, and hands off to levelVictory and the end menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace AssemblyCSharp
{
	public class Score : MonoBehaviour
	{
		public int score;
		public int counter;
		public int scoreValue;


		public Text scoreText;
		public Text scoreShadowText;
		public Animator textAnim;

		/// <summary>
		/// Default only; Awake always replaces it.
		/// </summary>
		public int cakesLimit = 10;

		public void incScoreLevel(int plus){
			scoreValue += plus;
			scoreValueText.text = scoreValue.ToString();
		}

		public void incCounter(int plus){
			counter += plus;
			// The victory flag starts the coroutine at most once, and rounds already ended by
			// stopControls never start it.
			if(counter >= cakesLimit && !victory && ! playerControl.stopControls){
				victory = true;
				StartCoroutine("Victory");
			}
		}
		public void incScore(int plus){
			score += plus;
			incCounter(plus);
			playerControl.achivs.incCurrentVal(Achive.TYPE_BRAINS, plus);

			scoreText.text = score.ToString() +"/" + cakesLimit.ToString();
			scoreShadowText.text = scoreText.text;
			textAnim.SetTrigger("Scale");
			// The survival expert achievement is counted once a round.
			if(!survSent){
				int levelId = Application.loadedLevel;
				int realId = levelId - 1;
				// Example: ns[realId] of 20 gives a limit of 14, so both the stored state and this
				// round's score must reach 14.
				int limit = (int)(playerControl.levels.ns[realId] * 0.7f);

				if((playerControl.levels.nsState[realId] >= limit && score >= limit)){
					playerControl.achivs.incCurrentVal(Achive.TYPE_SURVIVAL_EXPERT, 1);
					survSent = true;
				}
			}
		}
		void Awake(){
			em = GameObject.Find("EndLevel").GetComponent<EndLevelMenu>();
			textAnim = GameObject.Find("ScoreShadow").GetComponent<Animator>();
			
			levels = new Levels();
			
			
			int levelId = Application.loadedLevel;
			int realId = levelId - 1;
			// Only realId above 0 reads ns; scene index 1 and below fall back to a limit of 5.
			if(realId > 0 ){
				cakesLimit = levels.ns[realId];
			}else{
				cakesLimit = 5; 
			}
			playerControl = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
			nc = GameObject.Find("newControls").GetComponent<newControls>();
			scoreText.text = score.ToString() +"/" + cakesLimit.ToString();
			scoreShadowText.text = scoreText.text;
		}

		IEnumerator Victory()
		{

			bool realVictory = false;
			int levelId = Application.loadedLevel;
			int realId = levelId - 1;
			// Example: ns of 10 gives a limit of 7. A stored 8 and a current 5 make scr 8, which
			// counts as a victory.
			int limit = (int)(playerControl.levels.ns[realId] * 0.7f);
			int scr = playerControl.score.score;
			if((playerControl.levels.nsState[realId] > scr)){
				scr = playerControl.levels.nsState[realId];
			}
			if ( realId >=0 && realId < playerControl.levels.ns.Length && scr >= limit){
				nc.endBack.text = Loc.text("victory");
				nc.endFront.text = nc.endBack.text;
				em.playVictory();
				// Scene index 31 takes the longer 5 s wait and hides the firework afterwards.
				if(Application.loadedLevel == 31){
					nc.realVictory();
					realVictory = true;
				
				}
			}else{
				nc.endBack.text = Loc.text("defeat");
				nc.endFront.text = nc.endBack.text;
				em.playGameOver();
			}
			nc.over.SetActive(true);
			nc.endBack.GetComponent<Animator>().SetTrigger("overInit");
			// Once set, incCounter and the PlayerHealth damage methods stop acting.
			playerControl.stopControls = true;
			if(!realVictory){
				yield return new WaitForSeconds(1.5f);
			}else{
				yield return new WaitForSeconds(5f);
				nc.firework.SetActive(false);
			}
			nc.over.SetActive(false);
			playerControl.levelVictory();
			nc.initEndMenu();
		}
		
		private EndLevelMenu em;
		
		private PlayerControl playerControl;
		private bool victory = false;
		private newControls nc;
		private Levels levels;
		public Text scoreValueText;
		private bool survSent =false;

		
	}
}
