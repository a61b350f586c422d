/*
 * Keeps saved progress for six groups of scenes and two 32-entry integer tables. The constructor
 * fills ns with fixed values, zeroes nsState and builds list slots 1 to 6. It then calls
 * loadState, so saved values replace those defaults. loadState and saveState share two text files
 * under Application.persistentDataPath: one "ready:stars:maxKilled:bestTime" line per group and
 * one "index:value" line per nsState entry. Both methods catch every exception and only log it, so
 * a bad file keeps whatever was updated before the failure.
 */
using UnityEngine;
using System.IO;
using System;


namespace AssemblyCSharp
{
	/// <summary>
	/// One group of scenes: id to toId is its inclusive range of scene indices, and coreId is its
	/// zero-based group number.
	/// </summary>
	public class Level {
		public int id;
		public int coreId;
		public int toId;
		public string name;
		public string description;
		public bool ready;
		public int stars;
		public int maxKilled;
		public int bestTime;
		
		public string level_type; 
		public float timeLimit;
		public string scoreTable = string.Empty;
		
		public Level(int coreId, int id,int toId,string name,string description,bool ready,int stars,float timeLimit,string level_type, string scoreTable){
			this.id = id;
			this.coreId = coreId;
			this.toId = toId;
			this.name = name;
			this.description = description;
			this.ready = ready;
			this.stars = stars;
			// Given in minutes, stored in seconds: 2.5f becomes 150.
			this.timeLimit = timeLimit*60;
			this.level_type = level_type;
			this.scoreTable=scoreTable;
		}
	}
	
	
	
	public class Levels {
		public Level[] list;
		public int[] ns; 
		/// <summary>
		/// Saved per-entry values, indexed like ns and clamped to zero on load.
		/// </summary>
		public int[] nsState;
		private string levelsPath=Application.persistentDataPath+"/levels_data2.txt";
		private string levelsPathState=Application.persistentDataPath+"/levels_state_data2.txt";
		
		public Levels (){
			ns = new int[32];
			nsState=new int[32];
			ns[0]=0;
			ns[1]=5;
			ns[2]=6;
			ns[3]=6;
			ns[4]=7;
			ns[5]=8;
			ns[6]=9;
			ns[7]=10;
			ns[8]=11;
			ns[9]=11;
			ns[10]=11;
			ns[11]=12;
			ns[12]=12;
			ns[13]=12;
			ns[14]=12;
			ns[15]=14;
			ns[16]=14;
			ns[17]=14;
			ns[18]=14;
			ns[19]=15;
			ns[20]=15;
			ns[21]=15;
			ns[22]=15;
			ns[23]=16;
			ns[24]=16;
			ns[25]=16;
			ns[26]=17;
			ns[27]=18;
			ns[28]=19;
			ns[29]=20;
			ns[30]=20;
			ns[31]=21;
			for(int i=0;i<nsState.Length;i++){
				nsState[i]=0;	
			}
			int j=1;
			// j starts at 1, so list[0] stays null and every loop over list starts at index 1.
			list = new Level[7];
			list[j++]= new Level(0,2,6,Loc.text("level2title") ,string.Empty,false,0,2.0f ,"city", "YOUR_LEADERBOARD_ID_1");
			list[j++]= new Level(1,7,11,Loc.text("level7title") ,string.Empty,false,0,2.5f ,"jungle", "YOUR_LEADERBOARD_ID_2");
			list[j++]= new Level(2,12,16,Loc.text("level12title") ,string.Empty,false,0,2.5f ,"desert", "YOUR_LEADERBOARD_ID_3");
			list[j++]= new Level(3,17,21,Loc.text("level17title") ,string.Empty,false,0,2.5f ,"graveyard", "YOUR_LEADERBOARD_ID_4");
			list[j++]= new Level(4,22,26,Loc.text("level22title") ,string.Empty,false,0,2.5f ,"winter", "YOUR_LEADERBOARD_ID_5");
			list[j++]= new Level(5,27,31,Loc.text("level27title") ,string.Empty,false,0,3f ,"vulcano", "YOUR_LEADERBOARD_ID_6");
			loadState ();
		}
		

		
		public void loadState(){
			try{
				if(File.Exists(levelsPath)){
					string[] rawData=File.ReadAllLines(levelsPath);
					// File line i-1 belongs to list[i].
					for(int i=1;i<list.Length;i++){
						int pos=i-1;
						// A missing line becomes ":", which splits into two empty fields;
						// int.Parse then throws and the catch ends loading.
						string raw=":";
						if(pos<rawData.Length){
							raw=rawData[pos];
						}
						string[] term=raw.Split(':');
						if(term[0]=="1"){
							list[i].ready=true;
						}
						else
							list[i].ready=false;
						
						list[i].stars=int.Parse( term[1] );
						if(list[i].stars<0)
							list[i].stars=0;
						list[i].maxKilled=int.Parse( term[2] );
						list[i].bestTime=int.Parse( term[3] );
					}
				}
				if(File.Exists(levelsPathState)){
					string[] rawDataState=File.ReadAllLines(levelsPathState);
					// Only the value after the colon is read; the index written before it is
					// ignored.
					for(int i=0;i<nsState.Length;i++){
						string raw=":";
						if(i<rawDataState.Length){
							raw=rawDataState[i];
						}
						string[] term=raw.Split(':');
						nsState[i]=int.Parse( term[1] );
						if(nsState[i]<0)
							nsState[i]=0;
					}
				}
	
			}catch (Exception e){
				Debug.Log (e);
			}
		}

		
		
		public void saveState(){
			try{
						string[] rawData=new string[list.Length];
						for(int i=1;i<list.Length;i++){
							int pos=i-1;
							if(list[i].ready)
								rawData[pos]="1";
							else
								rawData[pos]="0";
							rawData[pos]+=":";
							rawData[pos]+=list[i].stars.ToString();
							rawData[pos]+=":";
							rawData[pos]+= list[i].maxKilled.ToString();
							rawData[pos]+=":";
							rawData[pos]+= list[i].bestTime.ToString();
						}
						// Example: ready, 3 stars, 40 kills and best time 0 give the line
						// "1:3:40:0".
						File.WriteAllLines(levelsPath, rawData);
						string[] rawDataState=new string[nsState.Length];
						for(int i=0;i<nsState.Length;i++){
							rawDataState[i]=i.ToString();
							rawDataState[i]+=":";
							rawDataState[i]+=nsState[i].ToString();
						}
						File.WriteAllLines(levelsPathState, rawDataState);
				
			}catch (Exception e){
				Debug.Log(e);
			}
		}
	}
}
