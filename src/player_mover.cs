/*
 * Runs one play session of a hold-to-climb game, from the menu drift through play, the end of the
 * run and the result screen. While the pointer is held, Speed rises toward MaxSpeed and the sub
 * object climbs; when released, Speed falls back to zero. Score is the vertical distance between
 * the player and base_point, so every streak bonus is paid by moving base_point down instead of
 * adding to score. Each collision with a "kattay" object removes it and pulls a new obstacle from
 * the SpawnManager pools, placed a little above the previous spawn, with more obstacle kinds
 * allowed as score grows. A collision with a hole or a side wall, or three seconds without
 * holding, ends in OnGameOver, which starts PostGameOver for the result screen, achievements,
 * stats and pool reset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Unity.Lang;
using System;
using System.Collections.Generic;
using WindGenerator_cartoon;
using UnityEngine.SceneManagement;
using AdManager;
using rate_dialog_manager;
using stat_manager;


public class player_mover : MonoBehaviour {


	/// <summary>
	/// Count of obstacles activated in this scene. Awake sets it to 0 and each successful spawn
	/// here adds one.
	/// </summary>
	public static int NumberOfObstacles;	

	public GameObject sub;
	public GameObject player;
	public GameObject base_point;
	public GameObject initg;
	public GameObject sp,sp_cy;
	public GameObject msg_board;
	public GameObject PauseHud;
	public GameObject pause_btn;
	public GameObject redFlash;
	public GameObject obstacle_header;
	public GameObject blastParticleSystem;
	private GameObject right;
	private GameObject left;
	public  GameObject[] obstacles;
	private GameObject[] holes;
	public Text streak_text;
	public float rtime;
	/// <summary>
	/// Per-run tallies of streak tiers reached. Awake resets all of them because static fields
	/// survive a scene reload.
	/// </summary>
	public static int c_nearmiss;
	public static int c_shortstreak;
	public static int c_streak;
	public static int c_lstreak;
	public static int c_superstreak;
	public static int c_megastreak;
	public static int c_ultrastreak;
	public static int c_masterstreak;
	public static int c_omg;
	public TextMesh ach_msg;
	public Text score_txt;
	public Text Gmscore_txt;
	public Text highscore_txt;
	public Text total_txt;
	public float Speed;
	public float MaxSpeed;
	public float Acceleration;
	public  float Deceleration;
	/// <summary>
	/// World-space y distance between player and base_point, recomputed every gameplay frame.
	/// </summary>
	public float score;
	/// <summary>
	/// Time.time of the most recent frame with the pointer held; Update measures idle time from it.
	/// </summary>
	public float start_pace,end_pace;
	/// <summary>
	/// Starts at 1 and grows on every held frame, so a value of 2 or more means the pointer has
	/// been held at least once this run.
	/// </summary>
	public float track_press;
	public float i;
	/// <summary>
	/// Obstacle kind of the last spawn; the next spawn reads it to widen the vertical gap.
	/// </summary>
	public int lastSpawnnedIndex;
	public int NUMBER_OF_SPROUTS;
	public GameObject restart;
	/// <summary>
	/// Set by playa; Update's gameplay block runs only when this is true.
	/// </summary>
	bool start;
	public static bool spawn;
	public static bool show_interad;
	public static bool IsInPause;
	public static float speed;
	public Vector3 spawnposition,init,cyl_spawnposition;
	private Vector3 init_last;
	public GameObject shockFlash;
	public bool controls;
	public bool trig;
	public bool warning;
	public static bool gameover;
	public float velocity=5f;
	public float ini_min, ini_max;
	public float ini_min_cleft, ini_max_cleft;
	public float ini_min_cright, ini_max_cright;
	/// <summary>
	/// Highest streak tier already paid during the current hold, from 0 to 8. Each tier checks for
	/// the previous value, so tiers pay in order and only once.
	/// </summary>
	public int streak_check;
	/// <summary>
	/// Score span that unlocks each further obstacle kind in SetIndexWRTScore.
	/// </summary>
	public int spawnScoreSlab= 100;
	public int localstreakcount;
	/// <summary>
	/// Stays 0 until playa runs; Update uses it to choose between menu drift and gameplay.
	/// </summary>
	public  int first_hit;
	public static int localnearmisscount;
	/// <summary>
	/// Seconds of holding. It resets only when the pointer is up and Speed has reached 0, so a
	/// brief release while still moving keeps the streak going.
	/// </summary>
	private float  streak_time;
	private float down_time;
	private float up_time;
	private float dscore;
	/// <summary>
	/// Last score written to the texts, so set_score can skip redundant string updates.
	/// </summary>
	private float OldScore;
	public ContactPoint2D contact;
	public static Vector3 contact_point;
	public AudioSource GameMusic;
	public AudioClip GameOverMusic;
	public static player_mover PlayerMover;
	public List<int> SpawnIndexRanges;
	public TrailRenderer speed_trail;

	void Awake() {


		// Static handle that lets other scripts reach this instance.
		PlayerMover = GetComponent<player_mover>();
		// The collider stays off during the menu so nothing can end the run before playa turns it
		// back on.
		player.GetComponent<PolygonCollider2D>().enabled=false;
		first_hit=0;
		show_interad=false;

		c_nearmiss=0;
		c_streak=0;
		c_shortstreak=0;
		c_lstreak =0;
		c_superstreak=0;
		c_megastreak=0;
		c_ultrastreak=0;
		c_masterstreak=0;
		c_omg=0;
		// Unscaled time keeps the child Animator running while Pause holds Time.timeScale at 0.
		GetComponentInChildren<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;

		PauseHud.SetActive(false);
		pause_btn.SetActive(false);
		
		NumberOfObstacles=0;	
		
		controls=true;
		
		trig=true;
		
		warning=false;
		streak_time=0f;
		localnearmisscount=0;

		
		// timeScale is global and stays as it was across scene loads, so a reload after a pause
		// would otherwise start frozen.
		Time.timeScale=1f;
		

		restart.SetActive(false);

		score_txt.text= string.Empty;
		
		gameover=false;

	
  
	
	}


	/// <summary>
	/// Fades the pause HUD out in ten 0.1 alpha steps over about 0.25 real seconds. It waits in
	/// real time because timeScale is still 0, and it restores timeScale only after the fade ends.
	/// </summary>
	IEnumerator UnPause(){
		iTween.AudioTo(GameMusic.gameObject,iTween.Hash("volume",1,"pitch",1,"time",2f,"ignoretimescale",true));
		for(int i=0;i<10;i++){
			PauseHud.GetComponent<CanvasGroup>().alpha-=0.1f;
			yield return  CoroutineUtil.WaitForRealSeconds(0.025f);
		}
		PauseHud.SetActive(false);
		IsInPause=false;
		GameMusic.UnPause();
		Time.timeScale=1f;
		pause_btn.SetActive(true);
	}
	/// <summary>
	/// Mutes the music with a tween that ignores timescale, then freezes the game. FadeInPause
	/// waits on real time, so it still runs after timeScale becomes 0.
	/// </summary>
	public void Pause(){
		pause_btn.SetActive(false);
		iTween.AudioTo(GameMusic.gameObject,iTween.Hash("volume",0,"pitch",1,"time",1f,"ignoretimescale",true));
		PauseHud.SetActive(true);
		StartCoroutine(FadeInPause());
		IsInPause=true;
		Time.timeScale=0;
	}

	IEnumerator FadeInPause(){
		for(int i=0;i<10;i++){
			PauseHud.GetComponent<CanvasGroup>().alpha+=0.1f;
			yield return  CoroutineUtil.WaitForRealSeconds(0.025f);
		}
	}



	

	/// <summary>
	/// Lays out five starter obstacles of kind 0, 1 or 2, each about 2 units above the last with
	/// ±0.5 jitter on x and y. After playa sets init.y to sub.y+2 with sub at y=10, the first lands
	/// near 14, the next near 16, and so on.
	/// </summary>
	public  void initial_spawn(){

		for(int i=0;i<5;i++){
			init = new Vector3(0,init.y+2f+UnityEngine.Random.Range(-0.5f,0.5f),0);
			init.x = UnityEngine.Random.Range(-0.5f,0.5f);
			// The int overload of Random.Range excludes its maximum, so only kinds 0 to 2 come
			// out: circles or cylinders.
			GameObject obstacle = selectFromPool(UnityEngine.Random.Range(0,3));
			if(obstacle!=null){
				obstacle.SetActive(true);
				obstacle.transform.position=init;
				NumberOfObstacles++;
				// This is updated only when the pool returned an object, so a null pick reuses the
				// previous height.
				init_last = obstacle.transform.position;
			}
			// Only the last pass counts. It seeds the spawn chain that OnCollisionEnter2D
			// continues above the starter obstacles.
			spawnposition = new Vector3(0,(init_last.y)+UnityEngine.Random.Range(-0.5f,0.5f),0);
		}	
	}

	public void preshot(){
		StartCoroutine(shareShot());
	}
	/// <summary>
	/// Shares a screenshot with a message that holds the rounded score.
	/// </summary>
	IEnumerator shareShot(){
		NativeShare.shareService.ShareScreenshotWithText("I scored "+ Mathf.RoundToInt(score) +" in Sine Line. Think you can beat that?\nhttps://play.google.com/store/apps/details?id=com.BradeLor.SineLine");
		yield return 0;
	}
	void Start () {

		// The side walls are looked up by tag; destruction_sequence later moves them.
		right = GameObject.FindGameObjectWithTag("right_goda");
		left = GameObject.FindGameObjectWithTag("left_goda");
		localstreakcount=0;
		rtime=3f;
		track_press=1;
		start_pace=0;
		end_pace=0;
		speed_trail.time = 0;
		// Offers the rating prompt every 100 games, skipping 0, until the "rated" flag is set.
		if((PlayerPrefs.GetInt("gamesplayed")%100) == 0  && PlayerPrefs.GetInt("gamesplayed")!=0  && PlayerPrefs.GetInt("rated")==0){
			RateUsManager.show_RateUs();
		}
		
		// Requests an interstitial only without the no-ads purchase, on every fifth game count,
		// once the lifetime total reaches 3000.
		if(Utils.GetInt("purchaseNOADS") == 0 ){
			if((PlayerPrefs.GetInt("gamesplayed")%5) == 0 && PlayerPrefs.GetInt("total")>=3000){
				Admob.RequestInterstitial();
			}
		}

		
		

		
		
	}
	
	
	
	/// <summary>
	/// Starts a run. With sub at y=10, the starter chain begins at 12, spawnposition at 14 and
	/// cyl_spawnposition at 18.
	/// </summary>
	public void playa(){


		init =new Vector3(0,sub.transform.position.y+2f,0);
		spawnposition = new Vector3(0,(sub.transform.position.y+4f),0);
		cyl_spawnposition = new Vector3(0,(sub.transform.position.y+8f),0);

		 // Putting base_point on the player makes score start at 0.
		 base_point.transform.position =  player.transform.position;

		
		start=true;
		spawn=true;
		first_hit++;
		pause_btn.SetActive(true);
		player.GetComponent<PolygonCollider2D>().enabled=true;
		MaxSpeed=5f;
		// Runs last so the starter chain builds from the init value set above.
		initial_spawn();
	

	}
	
	/// <summary>
	/// Shows the interstitial after one scaled second on game counts ending in 4 out of 5, with
	/// total above 3000. A failure is only logged, so the result screen carries on.
	/// </summary>
	IEnumerator show_ad(){
	

		if(Utils.GetInt("purchaseNOADS") == 0)
		{
			
			yield return new WaitForSeconds(1f);


			if(PlayerPrefs.GetInt("gamesplayed")%5==4 && PlayerPrefs.GetInt("gamesplayed")!=0 && PlayerPrefs.GetInt("total")>3000){
				try{
					Admob.ShowInterstitial();
				}catch(Exception e){
					Debug.Log(e.StackTrace);
				}
				
			}
		}
	
	}
	public void Restart(){

		// Stores 1 under "previousscene" before reloading the "main" scene.
		PlayerPrefs.SetInt("previousscene",1);
		GL.ClearWithSkybox(true,Camera.main);
		SceneManager.LoadScene("main");
		
	}

	/// <summary>
	/// Each *_achmt counter increases on every game where its condition holds, so the unlock board
	/// shows only when it first reaches 1. themes counts how many theme conditions hold this game.
	/// </summary>
	void check_achievements(){
		int themes=0;
		// The bests are saved before the theme checks because the higheststreak test below reads
		// the stored value.
		if(localstreakcount> PlayerPrefs.GetInt("higheststreak")){
			PlayerPrefs.SetInt("higheststreak",localstreakcount);
		}
		if(localnearmisscount> PlayerPrefs.GetInt("highestnearmiss") ){
			PlayerPrefs.SetInt("highestnearmiss",localnearmisscount);
		}


		// PostGameOver has already saved this run's highscore, so a first-time 300 unlocks here
		// right away.
		if(PlayerPrefs.GetInt("highscore")>=300){
			
			themes++;
			PlayerPrefs.SetInt("popoye_achmt",PlayerPrefs.GetInt("popoye_achmt")+1);

			if(PlayerPrefs.GetInt("popoye_achmt")==1){
				
				sfx_controller.sfx.playboardrise();
				ach_msg.text="NEW THEME UNLOCKED";
				msg_board.GetComponent<Animator>().SetBool("MOVEBOARD",true);
			}
		}
		
		

		// The count already includes this game because PostGameOver increments it before this
		// call.
		if(PlayerPrefs.GetInt("gamesplayed")==10){

			themes++;
			PlayerPrefs.SetInt("honey_achmt",PlayerPrefs.GetInt("honey_achmt")+1);
			if(PlayerPrefs.GetInt("honey_achmt")==1){
				
				sfx_controller.sfx.playboardrise();
				ach_msg.text="NEW THEME UNLOCKED";
				msg_board.GetComponent<Animator>().SetBool("MOVEBOARD",true);
			}	
		}
		if(PlayerPrefs.GetInt("streakcount")>=300){
			themes++;
			PlayerPrefs.SetInt("daisy_achmt",PlayerPrefs.GetInt("daisy_achmt")+1);
			if(PlayerPrefs.GetInt("daisy_achmt")==1){
				
				sfx_controller.sfx.playboardrise();
				ach_msg.text="NEW THEME UNLOCKED";
				msg_board.GetComponent<Animator>().SetBool("MOVEBOARD",true);
			}	
		}
		if(PlayerPrefs.GetInt("total")>=10000){

			themes++;
			PlayerPrefs.SetInt("space_achmt",PlayerPrefs.GetInt("space_achmt")+1);
			if(PlayerPrefs.GetInt("space_achmt")==1){
				
				sfx_controller.sfx.playboardrise();
				ach_msg.text="NEW THEME UNLOCKED";
				msg_board.GetComponent<Animator>().SetBool("MOVEBOARD",true);
			}							
		}	

		if(PlayerPrefs.GetInt("highscore")>=1000){
			themes++;
			PlayerPrefs.SetInt("red_achmt",PlayerPrefs.GetInt("red_achmt")+1);
			if(PlayerPrefs.GetInt("red_achmt")==1){
				
				sfx_controller.sfx.playboardrise();
				ach_msg.text="NEW THEME UNLOCKED";
				msg_board.GetComponent<Animator>().SetBool("MOVEBOARD",true);
			}	
		}
		if(PlayerPrefs.GetInt("total")>=25000){
			themes++;
			PlayerPrefs.SetInt("chuck_achmt",PlayerPrefs.GetInt("chuck_achmt")+1);
			if(PlayerPrefs.GetInt("chuck_achmt")==1){
				
				sfx_controller.sfx.playboardrise();
				ach_msg.text="NEW THEME UNLOCKED";
				msg_board.GetComponent<Animator>().SetBool("MOVEBOARD",true);
			}	
		}

		if(PlayerPrefs.GetInt("total")>=25000){
			themes++;
			PlayerPrefs.SetInt("deep_achmt",PlayerPrefs.GetInt("deep_achmt")+1);
			if(PlayerPrefs.GetInt("deep_achmt")==1){
				
				sfx_controller.sfx.playboardrise();
				ach_msg.text="NEW THEME UNLOCKED";
				msg_board.GetComponent<Animator>().SetBool("MOVEBOARD",true);
			}	
		}

		if(PlayerPrefs.GetInt("higheststreak")>=50){
			themes++;
			PlayerPrefs.SetInt("mordor_achmt",PlayerPrefs.GetInt("mordor_achmt")+1);
			if(PlayerPrefs.GetInt("mordor_achmt")==1){
				
				sfx_controller.sfx.playboardrise();
				ach_msg.text="NEW THEME UNLOCKED";
				msg_board.GetComponent<Animator>().SetBool("MOVEBOARD",true);
			}	
		}
		if(PlayerPrefs.GetInt("gamesplayed")>=1){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQAg",100);
		}
		if(PlayerPrefs.GetInt("unlocked_themes_number")>=1){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQDw",100);
		}
		if(themes>=4){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQAw",100);
		}
		if(PlayerPrefs.GetInt("longstreakcount")>=3){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQBw",100);
		}
		// The score conditions here use this run's score, not the stored totals.
		if(c_nearmiss==0 && score>=200){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQEw",100);
		}
		if(PlayerPrefs.GetInt("total")>=5000){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQDg",100);		
		}
		if(score>=500 || PlayerPrefs.GetInt("highscore")>=500){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQEg",100);

		}
		if(PlayerPrefs.GetInt("total")>=30000){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQDQ",100);

		}
		if(PlayerPrefs.GetInt("total")>=50000){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQEQ",100);

		}
		if(PlayerPrefs.GetInt("total")>=75000){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQFQ",100);

		}
		if(PlayerPrefs.GetInt("total")>=100000){
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQCw",100);

		}
		// The stored near-miss and streak bests are reported every game, whether or not they
		// changed.
		GooglePlayGamesManager.gpg.ReportScore("CgkIkbD58bUdEAIQFw",PlayerPrefs.GetInt("highestnearmiss"));
		GooglePlayGamesManager.gpg.ReportScore("CgkIkbD58bUdEAIQFg",PlayerPrefs.GetInt("higheststreak"));
		
		
	}

	/// <summary>
	/// Drops the pitch to 0 over one second, swaps in the game-over clip, brings the pitch back to
	/// 1, then plays the new clip. Its waits use scaled time.
	/// </summary>
	IEnumerator TriggerGameOverMusic(){
		iTween.AudioTo(GameMusic.gameObject,iTween.Hash("volume",1,"pitch",0,"time",1f,"ignoretimescale",true));
		yield return new WaitForSeconds(1.01f);
		GameMusic.clip = GameOverMusic;
		iTween.AudioTo(GameMusic.gameObject,iTween.Hash("volume",1,"pitch",1,"time",1f,"ignoretimescale",true));
		yield return new WaitForSeconds(1.01f);
		GameMusic.Play();
	}
	/// <summary>
	/// Builds the result screen: music swap, ad check, header fade, and the restart panel faded in
	/// from alpha 0 with input blocked until the fade ends. It then counts the game and runs
	/// achievements and stats.
	/// </summary>
	IEnumerator PostGameOver(){
		StartCoroutine(TriggerGameOverMusic());
		yield return CoroutineUtil.WaitForRealSeconds(1.2f);
		StartCoroutine(show_ad());
		iTween.FadeTo(obstacle_header,iTween.Hash("alpha",0,"time",0.5f,"delay",0.4f));
		Camera.main.transform.localPosition=new Vector3(0,0,-23.5f);
		score_txt.text= string.Empty;

		if(localstreakcount >= 5){
			try{
				GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQBA",100);
			}catch(Exception e){
				Debug.Log(e.StackTrace);
			}
					
		}
		// The panel is made transparent and non-interactive before activation, so it cannot be
		// tapped while it fades in.
		restart.GetComponent<CanvasGroup>().alpha = 0f;
		restart.GetComponent<CanvasGroup>().interactable= false;
		
		restart.SetActive(true);
		restart.GetComponentInChildren<Animator>().SetBool("GAMEOVER",true);

		for(int i=0;i<10;i++){					
				pause_btn.GetComponent<CanvasGroup>().alpha-=0.1f;
				yield return new WaitForSeconds(0.03f);
		}


		// Totals above 999 are shown in whole thousands through integer division, so 12345 shows
		// as "TOTAL  12K".
		if(PlayerPrefs.GetInt("total")<=999){
			total_txt.text="TOTAL  "+ PlayerPrefs.GetInt("total");
		}
		else{
			total_txt.text ="TOTAL  "+ (PlayerPrefs.GetInt("total")/1000) + "K";
		}
		
		

		// The float score is compared with the stored int and saved rounded: 300.4 beats 300 and
		// is stored as 300.
		if(score>PlayerPrefs.GetInt("highscore")){
			PlayerPrefs.SetInt("highscore",Mathf.RoundToInt(score));
			GooglePlayGamesManager.gpg.ReportScore("CgkIkbD58bUdEAIQGA",PlayerPrefs.GetInt("highscore"));
		}
		highscore_txt.text="BEST "+ PlayerPrefs.GetInt("highscore");

		for(int i=0;i<10;i++){					
			restart.GetComponent<CanvasGroup>().alpha+=0.1f;
			yield return new WaitForSeconds(0.05f);
		}
		restart.GetComponent<CanvasGroup>().interactable= true;
		
		// The increment comes before check_achievements so its game-count checks see this game.
		PlayerPrefs.SetInt("gamesplayed",PlayerPrefs.GetInt("gamesplayed")+1);
		try{
			check_achievements();
			
		} catch (Exception e) {
			print(e.StackTrace);
		} finally{
			// UpdateStats sits in finally, so stats still update when an achievement call throws.
			UpdateStats();
		}
	
		// Pools are reset last, after every step that needs the run's objects or values.
		SpawnManager._instance.ResetPools();

	}

	void UpdateStats(){
		Statistics.UpdateStats();
	}
	/// <summary>
	/// Ends the run. It stops movement, hides and disables the player, plays the blast, flash,
	/// shake and vibration effects, and adds this run's rounded score to the lifetime total before
	/// the result screen reads it.
	/// </summary>
	public  void OnGameOver(){
		Speed=0;
		if(controls)
			controls=false;

		pause_btn.GetComponent<CanvasGroup>().interactable=false;
		gameover=true;
		player.GetComponent<Animator>().enabled=false;
		player.GetComponent<SpriteRenderer>().enabled=false;
		player.GetComponent<PolygonCollider2D>().enabled=false;
		player.GetComponent<TrailRenderer>().enabled=false;
		
		Camera.main.GetComponent<camshake>().Shake();


		blastParticleSystem.transform.position = player.transform.position;
		blastParticleSystem.GetComponent<ParticleSystem>().Play();
		shockFlash.transform.position = player.transform.position;
		shockFlash.GetComponent<ParticleSystem>().Play();

		redFlash.GetComponent<Animation>().Play("red flash");

		Camera.main.transform.localPosition=new Vector3(0,0,-23.5f);
		if(PlayerPrefs.GetInt("vibration")==1){
			Vibration.Vibrate(300);
		}
		sfx_controller.sfx.play_death();
		
		// The total is updated here, before PostGameOver shows it and check_achievements compares
		// against it.
		PlayerPrefs.SetInt("total",PlayerPrefs.GetInt("total") + Mathf.RoundToInt(score) );

		WindManager.UpdateOpacity(0);
		
		StartCoroutine(PostGameOver());
		
		
	
	}
	
	
	/// <summary>
	/// Holes and either side wall end the run. A "kattay" hit extends the obstacle chain by one.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col){
		
		
		if(col.gameObject.tag == "hole" || col.gameObject.tag == "right_goda" || col.gameObject.tag == "left_goda"){
		
			OnGameOver();
		}
		if(col.gameObject.tag=="kattay"){
			col.gameObject.SetActive(false);
			
			// The next spawn goes about 2 units above the previous spawn point: from 14 it lands
			// between 15.5 and 16.5.
			spawnposition = new Vector3(0,(spawnposition.y)+2f+UnityEngine.Random.Range(-0.5f,0.5f),0);
			spawnposition.x = UnityEngine.Random.Range(-0.5f,0.5f);
			float size = UnityEngine.Random.Range(ini_min,ini_max);
			// Obstacles of size 0.25 or more are kept within ±0.4 of centre.
			if(size>=0.25){
				spawnposition.x=UnityEngine.Random.Range(-0.4f,0.4f);
			}
			// Picks a kind in [0, bound), where the bound comes from the current score.
			int ref_ind = UnityEngine.Random.Range(0,SetIndexWRTScore());
			// Kinds 7, 8, 10 and 11 before this one leave an extra unit of vertical gap.
			if(lastSpawnnedIndex > 6 && lastSpawnnedIndex!=9){
				spawnposition.y+=1;
			}
			// Kinds 6 and up always spawn centred on x.
			if(ref_ind>=6){
				spawnposition.x=0;
			}
			if(ref_ind==11){
				spawnposition.y+=0.3f;
			}
			if(ref_ind==8){
				spawnposition.y+=0.1f;
			}
			if(ref_ind==10){
				spawnposition.y+=0.2f;
			}
			
			GameObject obstacle = selectFromPool(ref_ind);
			if(obstacle!=null){
				// Position is set before activation so the object never appears at its old pooled
				// location.
				obstacle.transform.position = spawnposition;
				obstacle.SetActive(true);
				NumberOfObstacles++;

				set_size(obstacle,size,ref_ind);
				// For kinds 6 and up, this replaces the chain's base height with an offset tuned
				// for that kind.
				spawnposition = classifyMovablePositions(ref_ind,spawnposition);

				if(ref_ind==6){
					// Random.Range(1,3) returns 1 or 2, so each of the two orientations has an
					// even chance.
					if(UnityEngine.Random.Range(1,3)==1){
						obstacle.transform.rotation = new Quaternion(0,0,0,1);
					}
					else{
						obstacle.transform.rotation = new Quaternion(0,0,180,0);
					}
				}
				if(ref_ind==10 || ref_ind==8 || ref_ind==11){
					// Half of fans, tri-arcs and sprouts are mirrored by negating their x scale.
					if(UnityEngine.Random.Range(0,2)==0)
						obstacle.transform.localScale = new Vector3(obstacle.transform.localScale.x * -1,obstacle.transform.localScale.y,obstacle.transform.localScale.z);
				}
				lastSpawnnedIndex = ref_ind;
								
				// While ini_max is at or below 0.25, each spawn raises the size range by about
				// 0.0027 at the low end and 0.002 at the high end, so obstacles slowly grow until
				// the cap is passed.
				if(ini_max <= 0.25){
					ini_min+=0.01f/3.75f;
					ini_max+=0.0020f;
				}
			}
			else{
				Debug.Log("getting null "+ ref_ind);
			}	

			

		}
    }
    /// <summary>
    /// Maps an obstacle kind to its pool: 0–1 circle, 2–5 cylinder, 6–11 specific kinds. Anything
    /// else falls back to a circle.
    /// </summary>
    public GameObject selectFromPool(int index){
        if(index==0 || index==1){
            return SpawnManager._instance.pickupCircle();
        }
        if(index==2 || index==3 || index == 4 || index == 5){
			GameObject obj = SpawnManager._instance.pickupCylinder();
            if(UnityEngine.Random.Range(0,2)==0){
				// Rotate adds to the current rotation, so a reused cylinder's facing depends on
				// its earlier flips.
				obj.transform.Rotate(new Vector3(0,0,180));
            }
            else{
				obj.transform.Rotate(new Vector3(0,0,0));
            }
			return obj;
        }
        switch(index){
            case 6:
				return SpawnManager._instance.pickupPiston();
            case 7:
				return SpawnManager._instance.pickupCapsule();
            case 8:
				return SpawnManager._instance.pickupFan();
            case 9:
				return SpawnManager._instance.pickupGate();
            case 10:
				return SpawnManager._instance.pickupTriArc();
            case 11:
				return SpawnManager._instance.pickupSprout();
            default:
				return SpawnManager._instance.pickupCircle();
        }
    }

	
	/// <summary>
	/// Returns the exclusive upper bound for the kind roll. Below obstacles.Length*spawnScoreSlab
	/// it is 6 plus one per slab of score: with a slab of 100 and score 250 it is 8, giving kinds
	/// 0–7. Past that it is obstacles.Length+1.
	/// </summary>
	int SetIndexWRTScore(){
		if(score<obstacles.Length*spawnScoreSlab){
			int levelNum = (int)score/spawnScoreSlab;
			return 6 + levelNum;
		}else{
			return obstacles.Length + 1;
		}
	}

	/// <summary>
	/// Later checks overwrite earlier ones: kind 7 first gets the +0.3 offset, then the 7-specific
	/// one. Kind 5 enters the outer block but matches no inner case, so it stays unchanged.
	/// </summary>
	Vector3 classifyMovablePositions(int index, Vector3 spawnPos){
		Vector3 result = spawnPos;
		if(index >= 5){
			//these are the movable obstacles, we need to modify spawn pos here.
			if(index >= 6){
				result=new Vector3(0,spawnPos.y + 0.3f + UnityEngine.Random.Range(-0.1f,0.1f),spawnPos.z);
			}
			if(index==7){
				result=new Vector3(0,spawnPos.y + UnityEngine.Random.Range(-0.3f,-0.1f),spawnPos.z);
			}
			if(index==8 || index == 10){
				result=new Vector3(0,spawnPos.y + 0.5f +UnityEngine.Random.Range(0f,0.2f),spawnPos.z);
			}
			if(index==11){
				// Sprouts push the chain about 8 units up, leaving a long gap above them.
				result=new Vector3(0,spawnPos.y + 8f + UnityEngine.Random.Range(0f,0.3f),spawnPos.z);
			}
		}
		return result;
	}

	/// <summary>
	/// Only circles and cylinders, kinds 0–5, are resized; the other kinds keep their pooled scale.
	/// </summary>
	void set_size(GameObject obstacle,float size,int refIndex){
		
		if( (refIndex>=0 && refIndex<=5)){
			obstacle.transform.localScale= new Vector3(size,size,0.0f);
		}
	}
	/// <summary>
	/// Closes both side walls 1.25 units inward over 0.5 s, ends the run, then opens them again.
	/// trig makes the body run only once.
	/// </summary>
	IEnumerator destruction_sequence(){
		// Setting gameover first stops Update's gameplay block, so it does not start this
		// coroutine again on the next frame.
		gameover=true;
		if(trig)
		{
			iTween.MoveTo(right,right.transform.position-new Vector3(1.25f,0,0),0.5f);
			iTween.MoveTo(left,left.transform.position+new Vector3(1.25f,0,0),0.5f);
			yield return new WaitForSeconds(0.52f);
				OnGameOver();
			iTween.MoveTo(right,right.transform.position+new Vector3(1.25f,0,0),0.5f);
			iTween.MoveTo(left,left.transform.position-new Vector3(1.25f,0,0),0.5f);
			trig=false;
		}
		
	}

	
	/// <summary>
	/// Menu-state movement: while moveInMenuScene is set, the sub accelerates and climbs with no
	/// input, clamped to [0, MaxSpeed].
	/// </summary>
	public void start_move(){

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}

		if(start_game._instance.moveInMenuScene){
				Speed+=Acceleration*Time.deltaTime;
				
				if(Speed>=MaxSpeed)
					Speed=MaxSpeed;
				else if(Speed<=0)
					Speed=0;

				sub.transform.position=new Vector3(0,(sub.transform.position.y+Speed*Time.deltaTime),0);
		}	
	}

	/// <summary>
	/// One frame of deceleration with the same clamping and sub movement used in gameplay.
	/// </summary>
	public void simulateDece(){
		
		Speed-=Deceleration*Time.deltaTime;
				if(Speed>=MaxSpeed)
					Speed=MaxSpeed;
				else if(Speed<=0)
					Speed=0;

				sub.transform.position=new Vector3(0,(sub.transform.position.y+Speed*Time.deltaTime),0);
	}
	
	 /// <summary>
	 /// One frame of acceleration with the same clamping and sub movement used in gameplay.
	 /// </summary>
	 public void simulateMove(){
		
		Speed+=Acceleration*Time.deltaTime;
				if(Speed>=MaxSpeed)
					Speed=MaxSpeed;
				else if(Speed<=0)
					Speed=0;

				sub.transform.position=new Vector3(0,(sub.transform.position.y+Speed*Time.deltaTime),0);
	}

	
	
	
	public void move(){

	}
	void Update () {


		// Static mirror of Speed for code that has no instance reference.
		speed = Speed;
		
		if(gameover)
			if(Input.GetKeyDown(KeyCode.Escape))
				SceneManager.LoadScene(1);
				
		// Update keeps running at timeScale 0, so a tap can still resume the game.
		if(IsInPause)
			if(Input.GetKeyDown(KeyCode.Mouse0))
				StartCoroutine(UnPause());
		if(first_hit<1)
		{
				start_move();
		
		}

		else
		{
			
			

			if(start && first_hit>=1 && !gameover && start_game._instance.primetap){
				

				if(!gameover && player!=null)
					score=Vector3.Distance(new Vector3(0,player.transform.position.y,0),new Vector3(0,base_point.transform.position.y,0));
				
				// Between 2.1 and 2.9 seconds without holding, the camera shakes once as a
				// warning; a new press clears the warning flag.
				if(Time.time - start_pace>=2.1f && Time.time-start_pace<=2.9f && !warning){
                    Camera.main.GetComponent<camshake>().Shake();
					warning=true;
				}

                // Three seconds without holding, after at least one press this run, closes the
                // walls and ends the run.
                if (Time.time - start_pace >= 3.0f && track_press >= 2) {
					controls=false;
					StartCoroutine(destruction_sequence());
					
					
				}

				if(Input.GetKeyDown(KeyCode.Escape))
				{
					SceneManager.LoadScene("main");
				}
				// Releasing and coming to a full stop resets the streak timer and tier.
				if(!Input.GetMouseButton(0) && Speed==0f){
				  	streak_time=0f;
                  	streak_check=0;
                  	speed_trail.time = Mathf.Lerp(speed_trail.time,0f,Time.time);
              	}
				
              	if(Input.GetMouseButtonDown(0))
					warning=false;
				
				if(!Input.GetMouseButton(0) && !gameover && player!=null && player.GetComponent<TrailRenderer>().time!=0.5f){

					player.GetComponent<TrailRenderer>().time = 0.5f;
					player.GetComponent<TrailRenderer>().endWidth=0;
				}
				
                if (Input.GetMouseButton(0)) {
					streak_time+=Time.deltaTime;
					start_pace = Time.time;
					track_press++;
				}
				
				
				if(Input.GetMouseButton(0) && Speed<MaxSpeed && controls  && player!=null && player.GetComponent<TrailRenderer>().time!= 5f ){					
					player.GetComponent<TrailRenderer>().time = 5f;
					player.GetComponent<TrailRenderer>().endWidth = Mathf.Lerp(0,0.03f,Time.deltaTime);
				}
				
				// Deceleration applies first and acceleration second; both feed the single clamp
				// below.
				if(!Input.GetMouseButton(0) && !gameover && player!=null){
					Speed=Speed-Deceleration*Time.deltaTime;
                }
				
				if(Input.GetMouseButton(0) && Speed<MaxSpeed && controls && player!=null ){
					Speed+=Acceleration*Time.deltaTime;
                }

				if(Speed>=MaxSpeed)
					Speed=MaxSpeed;
				if(Speed<=0)
					Speed=0;
				
				// With Speed 5 and a 0.02 s frame, the sub climbs 0.1 units.
				if(first_hit>0)
					sub.transform.position=new Vector3(0,sub.transform.position.y+Speed*Time.deltaTime,0);
			}
			
              // The streak tiers below run every frame after playa. A tier pays when streak_time
              // passes its second count and the previous tier is already recorded.
              if (streak_time < 1) {
				WindManager.UpdateOpacity(0);
			}

			if(streak_time>1 && streak_check ==0){

                  PlayerPrefs.SetInt("streakcount", PlayerPrefs.GetInt("streakcount") + 1);
                  PlayerPrefs.SetInt("shortstreakcount",  PlayerPrefs.GetInt("shortstreakcount") + 1);
                  WindManager.UpdateOpacity(0);
                  localstreakcount++;
				  sfx_controller.sfx.playshortstreak();
				// Lowering base_point by 10 raises score by exactly 10, because score is the
				// distance to it.
				base_point.transform.position-=new Vector3(0,10,0);
				streak_check=1;
				dscore +=10;
				set_score();
				streak_text.text="SHORT STREAK +10";
				c_shortstreak++;
				streak_text.GetComponent<Animation>().Play("streak in out");
				
			}
			
			if(streak_time>2 && streak_check==1){

				  streak_check=2;
                  PlayerPrefs.SetInt("streakcount", PlayerPrefs.GetInt("streakcount") + 1);
                  PlayerPrefs.SetInt("nstreakcount",  PlayerPrefs.GetInt("nstreakcount") + 1);
                  WindManager.UpdateOpacity(70);
                  localstreakcount++;
				base_point.transform.position-= new Vector3(0,15,0);
				set_score();
				sfx_controller.sfx.playstreak();
				streak_text.text="STREAK +15";
				c_streak++;
				streak_text.GetComponent<Animation>().Play("streak in out");
				
			}
			


			
			if(streak_time>3 && streak_check ==2){
				

                  PlayerPrefs.SetInt("streakcount", PlayerPrefs.GetInt("streakcount") + 1);
                  PlayerPrefs.SetInt("longstreakcount",  PlayerPrefs.GetInt("longstreakcount") + 1);
                  WindManager.UpdateOpacity(140);
                  localstreakcount++;
				if(streak_check==2){
					sfx_controller.sfx.playlongstreak();
					base_point.transform.position-= new Vector3(0,20,0);
					streak_check=3;
					streak_text.text="LONG STREAK +20";
					c_lstreak++;
					streak_text.GetComponent<Animation>().Play("streak in out");
				}	
			}

			
			if(streak_time>4 && streak_check==3){
				
                  PlayerPrefs.SetInt("streakcount", PlayerPrefs.GetInt("streakcount") + 1);
                  PlayerPrefs.SetInt("superstreakcount",  PlayerPrefs.GetInt("superstreakcount") + 1);
                  WindManager.UpdateOpacity(210);
                  localstreakcount++;
                   if(streak_check==3){
	                   	sfx_controller.sfx.playsuperstreak();
						base_point.transform.position-= new Vector3(0,25,0);
						set_score();
						streak_check=4;
						streak_text.text="SUPER STREAK +25";
                        speed_trail.time = 0.3f;
						c_superstreak++;
						streak_text.GetComponent<Animation>().Play("streak in out");
						GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQBg",100);
                   }
					
				
			}
			// Thresholds grow by one second per tier and bonuses by 5: 10, 15, 20 and up to 45 at
			// eight seconds.
			if(streak_time>5 && streak_check ==4 ){

                  PlayerPrefs.SetInt("streakcount", PlayerPrefs.GetInt("streakcount") + 1);
                  PlayerPrefs.SetInt("megastreakcount",  PlayerPrefs.GetInt("megastreakcount") + 1);
                  localstreakcount++;
				if(streak_check==4){
					sfx_controller.sfx.playmegastreak();
					base_point.transform.position-= new Vector3(0,30,0);
					set_score();
					streak_check=5;
					streak_text.text="MEGA STREAK +30";
					c_megastreak++;
					streak_text.GetComponent<Animation>().Play("streak in out");
				}
			}
			
			if(streak_time>6 && streak_check ==5){
				

                  PlayerPrefs.SetInt("streakcount", PlayerPrefs.GetInt("streakcount") + 1);
                  PlayerPrefs.SetInt("ultrastreakcount",  PlayerPrefs.GetInt("ultrastreakcount") + 1);
                  localstreakcount++;
				if(streak_check==5){
					sfx_controller.sfx.playultrastreak();
					base_point.transform.position-= new Vector3(0,35,0);
					set_score();
					streak_check=6;
					streak_text.text="ULTRA STREAK +35";
					c_ultrastreak++;
					streak_text.GetComponent<Animation>().Play("streak in out");
				}
			}
			
			if(streak_time>7 && streak_check ==6){
				
                  PlayerPrefs.SetInt("streakcount", PlayerPrefs.GetInt("streakcount") + 1);
                  PlayerPrefs.SetInt("masterstreakcount",  PlayerPrefs.GetInt("masterstreakcount") + 1);
                  localstreakcount++;
				 if(streak_check==6){
					sfx_controller.sfx.playmasterstreak();
					base_point.transform.position-= new Vector3(0,40,0);
					set_score();
					streak_check=7;
					streak_text.text="MASTER STREAK +40";
					c_masterstreak++;
					streak_text.GetComponent<Animation>().Play("streak in out");
					GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQCA",100);
				}

				
				
			}

			if(streak_time>8 && streak_check ==7){
				
				
                  PlayerPrefs.SetInt("streakcount", PlayerPrefs.GetInt("streakcount") + 1);
                  PlayerPrefs.SetInt("omgstreakcount",  PlayerPrefs.GetInt("omgstreakcount") + 1);
                  localstreakcount++;
				sfx_controller.sfx.playomgstreak();
				base_point.transform.position-= new Vector3(0,45,0);
				set_score();
				streak_check=8;
				// From this point, postomg keeps paying 50 per second until the streak resets or
				// the run ends.
				StartCoroutine(postomg());
				streak_text.text="OMG+45";
				streak_text.GetComponent<Animation>().Play("streak in out");
				c_omg++;
			}
			set_score();
		}
	}

	/// <summary>
	/// The condition is checked again after each one-second wait, so a streak that ends during the
	/// wait gets no further bonus.
	/// </summary>
	IEnumerator postomg(){
		while(streak_check==8 && !gameover){
			yield return new WaitForSeconds(1f);
			if(streak_check!=8 || gameover)
				break;
			sfx_controller.sfx.playomgstreak();		
			base_point.transform.position-= new Vector3(0,50,0);
			streak_text.text="OMG! +50";
			streak_text.GetComponent<Animation>().Play("streak in out");
			GooglePlayGamesManager.gpg.unlockAchievement("CgkIkbD58bUdEAIQBQ",100);
		}
		
	}
	/// <summary>
	/// Writes the rounded score to both score texts, only when it has changed since the last write.
	/// </summary>
	void set_score(){

		if(score!=OldScore){
			string score_string=Mathf.RoundToInt(score).ToString();
			score_txt.text=score_string;
			Gmscore_txt.text = score_string;
			OldScore=score;
		}
		
	}
	
}
