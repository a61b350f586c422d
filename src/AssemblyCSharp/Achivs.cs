using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// Counts what the player does toward each Achive within its time window and reports a reached
	/// goal once. PlayerControl makes one for each level played.
	/// </summary>
	public class Achivs
	{
		// Set once the store is initialised, so that newMenu does it once a run.
		public static bool shopInited;

		private List<Achive> list = new List<Achive>();
		private Dictionary<int, float> windows = new Dictionary<int, float>();
		private Dictionary<int, List<float>> times = new Dictionary<int, List<float>>();

		public Achivs()
		{
			// Goals and windows as given in Achive; a window of 0 has no time limit.
			add("speed", Achive.TYPE_BONUS_SPEED, 2, 60f);
			add("medic", Achive.TYPE_BONUS_MEDIC, 3, 60f);
			add("bomb", Achive.TYPE_BONUS_BOMB, 4, 60f);
			add("worker", Achive.TYPE_KILL_WORKER, 4, 60f);
			add("manager", Achive.TYPE_KILL_MANAGER, 4, 60f);
			add("secretary", Achive.TYPE_KILL_SECRETARY, 4, 60f);
			add("boss", Achive.TYPE_KILL_BOSS, 6, 120f);
			add("security", Achive.TYPE_KILL_SECURITY, 6, 120f);
			add("viking", Achive.TYPE_KILL_VIKING, 6, 120f);
			add("fired", Achive.TYPE_KILL_FIRED, 6, 120f);
			add("total", Achive.TYPE_KILL_TOTAL, 15, 120f);
			add("brains", Achive.TYPE_BRAINS, 10, 60f);
			add("survivalExpert", Achive.TYPE_SURVIVAL_EXPERT, 1, 0f);
			add("pacifist", Achive.TYPE_PACIFIST, 1, 0f);
		}

		// reportVal holds the goal; the code names the achievement on the games service.
		private void add(string name, int type, int goal, float window)
		{
			Achive a = new Achive(name, "YOUR_ACHIEVEMENT_ID_" + type, type);
			a.reportVal = goal;
			list.Add(a);
			windows[type] = window;
			times[type] = new List<float>();
		}

		/// <summary>
		/// Counts val at the current time; once the count inside the window reaches the goal,
		/// report is set and the achievement is sent, once.
		/// </summary>
		public void incCurrentVal(int type, int val)
		{
			foreach(Achive a in list)
			{
				if(a.type != type || a.report)
				{
					continue;
				}
				List<float> done = times[type];
				for(int i = 0; i < val; i++)
				{
					done.Add(Time.time);
				}
				float window = windows[type];
				if(window > 0)
				{
					done.RemoveAll(t => Time.time - t > window);
				}
				if(done.Count >= a.reportVal)
				{
					a.report = true;
					Social.ReportProgress(a.code, 100, success => Debug.Log("achievement " + a.name + " reported: " + success));
				}
			}
		}

		/// <summary>
		/// A won level: keeps the highest level index finished and, without a kill, the pacifist
		/// smile for this level, which the menu shows.
		/// </summary>
		public void levelCompleted(bool killed)
		{
			int realId = Application.loadedLevel - 1;
			if(realId > PlayerPrefs.GetInt("maxLevelFinished"))
			{
				PlayerPrefs.SetInt("maxLevelFinished", realId);
			}
			if(!killed)
			{
				PlayerPrefs.SetInt("pacifistSubmited" + realId, 1);
				incCurrentVal(Achive.TYPE_PACIFIST, 1);
			}
		}
	}
}
