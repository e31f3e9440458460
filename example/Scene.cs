/*
 * Builds the scene "main" by hand: Register files Build under that name and build index 1, and
 * Engine.Load runs it on an emptied object list before calling Awake on active behaviours, so
 * every field set here is in place when Awake reads it. Build puts the player, camera and walls
 * under sub, gives SpawnManager pools of hidden obstacles, and makes the panels, labels, sound,
 * start, wind and rate objects, each through the small helpers below.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WindGenerator_cartoon;
using rate_dialog_manager;

// The scene "main", built the way the Unity scene holds it: its objects, their components and the fields
// that the scene sets before Awake. Art is a blank placeholder: a name, nothing more.
public static class Scene {

	public static void Register(){
		SceneManager.Add(1,"main",Build);
	}

	static void Build(){
		// The player rides on sub, which the game moves up; its Update runs before start_game's.
		GameObject sub = new GameObject("sub");
		GameObject player = new GameObject("player");
		// Set before parenting; sub sits at the origin, so the parent setter, which keeps the
		// world position, leaves the player at (0,-3,0) below sub.
		player.transform.localPosition = new Vector3(0,-3,0);
		player.transform.parent = sub.transform;
		player.AddComponent<Animator>();
		player.AddComponent<SpriteRenderer>();
		// Engine.Collide reaches player_mover only while this collider exists and is enabled;
		// without it, touch commands do nothing.
		player.AddComponent<PolygonCollider2D>();
		player.AddComponent<TrailRenderer>();
		player_mover game = player.AddComponent<player_mover>();
		game.sub = sub;
		game.player = player;
		game.base_point = new GameObject("base point");
		game.MaxSpeed = 5;
		game.Acceleration = 4;
		game.Deceleration = 6;
		game.ini_min = 0.15f;
		game.ini_max = 0.2f;
		game.spawnScoreSlab = 100;

		// Tagged MainCamera so Camera.main finds it; as sub's child it moves with sub, and Status
		// reads a nonzero local x or y as shaking.
		GameObject cam = Child("main camera","MainCamera",sub,new Vector3(0,0,-23.5f));
		cam.AddComponent<Camera>();
		cam.AddComponent<camshake>();
		Child("right wall","right_goda",sub,new Vector3(2.5f,0,0));
		Child("left wall","left_goda",sub,new Vector3(-2.5f,0,0));
		// No parent, so the hole stays put while sub moves.
		Child("hole","hole",null,new Vector3(0,40,0));

		SpawnManager spawns = new GameObject("spawn manager").AddComponent<SpawnManager>();
		spawns.circles = Pool("circle");
		spawns.cylinders = Pool("cylinder");
		spawns.pistons = Pool("piston");
		spawns.capsules = Pool("capsule");
		spawns.fans = Pool("fan");
		spawns.gates = Pool("gate");
		spawns.triArcs = Pool("triArc");
		spawns.sprouts = Pool("sprout");
		string[] kinds = {"circle","circle","cylinder","cylinder","cylinder","cylinder","piston","capsule","fan","gate","triArc","sprout"};
		game.obstacles = new GameObject[kinds.Length];
		for(int i=0;i<kinds.Length;i++){
			game.obstacles[i] = new GameObject(kinds[i]+" prefab");
			game.obstacles[i].SetActive(false);
		}

		game.PauseHud = Panel("pause hud");
		game.PauseHud.GetComponent<CanvasGroup>().alpha = 0;
		game.pause_btn = Panel("pause button");
		game.restart = Panel("game over panel");
		game.restart.AddComponent<Animator>();
		game.obstacle_header = Panel("obstacle header");
		game.streak_text = Label("streak text");
		game.streak_text.gameObject.AddComponent<Animation>();
		game.score_txt = Label("score");
		game.Gmscore_txt = Label("game over score");
		game.highscore_txt = Label("best");
		game.total_txt = Label("total");
		game.ach_msg = new GameObject("achievement message").AddComponent<TextMesh>();
		game.msg_board = new GameObject("message board");
		game.msg_board.AddComponent<Animator>();
		game.redFlash = new GameObject("red flash");
		game.redFlash.AddComponent<Animation>();
		game.blastParticleSystem = new GameObject("blast");
		game.blastParticleSystem.AddComponent<ParticleSystem>();
		game.shockFlash = new GameObject("shock flash");
		game.shockFlash.AddComponent<ParticleSystem>();
		game.speed_trail = new GameObject("speed trail").AddComponent<TrailRenderer>();
		game.GameMusic = new GameObject("music").AddComponent<AudioSource>();
		game.GameMusic.clip = new AudioClip("game music");
		game.GameOverMusic = new AudioClip("game over music");

		sfx_controller sfx = new GameObject("sfx").AddComponent<sfx_controller>();
		sfx.source = sfx.gameObject.AddComponent<AudioSource>();
		// Each public AudioClip field gets a clip named after the field, so a clip field added to
		// sfx_controller is filled here too.
		foreach(var field in typeof(sfx_controller).GetFields())
			if(field.FieldType == typeof(AudioClip))
				field.SetValue(sfx,new AudioClip(field.Name));

		new GameObject("start").AddComponent<start_game>().moveInMenuScene = true;
		GameObject wind = new GameObject("wind");
		// WindManager.UpdateOpacity reads this SpriteRenderer from the same object.
		wind.AddComponent<SpriteRenderer>();
		wind.AddComponent<WindManager>();
		RateUsManager rate = new GameObject("rate us").AddComponent<RateUsManager>();
		rate.panel = new GameObject("rate dialog");
		// Hidden until show_RateUs; Status reports the dialog only while it is active.
		rate.panel.SetActive(false);
	}

	static GameObject Child(string name,string tag,GameObject parent,Vector3 localPosition){
		GameObject obj = new GameObject(name);
		obj.tag = tag;
		obj.transform.localPosition = localPosition;
		// With no parent, localPosition is the world position.
		if(parent != null)
			obj.transform.parent = parent.transform;
		return obj;
	}

	// Enough obstacles of each kind that a long run never runs dry: each touch hides one as it spawns one.
	static GameObject[] Pool(string kind){
		// Six per kind; once all six are active, SpawnManager hands out null for that kind. The
		// kattay tag lets "touch kattay" find the lowest active one.
		GameObject[] pool = new GameObject[6];
		for(int i=0;i<pool.Length;i++){
			pool[i] = new GameObject(kind);
			pool[i].tag = "kattay";
			pool[i].SetActive(false);
		}
		return pool;
	}

	static GameObject Panel(string name){
		GameObject panel = new GameObject(name);
		// This CanvasGroup is what Program.Press checks for interactable and what iTween.FadeTo
		// fades.
		panel.AddComponent<CanvasGroup>();
		return panel;
	}

	static Text Label(string name){
		return new GameObject(name).AddComponent<Text>();
	}
}
