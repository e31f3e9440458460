using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using rate_dialog_manager;

// The host's part, standing in for Unity and the touch screen: loads the scene "main", runs frames at a
// fixed step and turns typed commands into touches and button presses. After each command it prints what
// the screen shows; the stand-ins' own lines come before it.
public static class Program {

	const string Commands = "commands: tap | hold S | wait S | touch kattay|hole|right_goda|left_goda | pause | restart | share | rate | escape";

	public static void Main(){
		Scene.Register();
		Engine.Load("main");
		string line;
		while(!Application.quitRequested && (line = Console.ReadLine()) != null)
			Console.WriteLine(Run(line) ? Status() : Commands);
	}

	// Runs one command; false, and nothing done, when it is not one.
	public static bool Run(string line){
		string[] words = line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
		player_mover game = player_mover.PlayerMover;
		switch(words.Length == 1 ? words[0] : null){
			case "tap": Engine.Frame(true); Engine.Frame(); return true;
			case "pause": Press(game.pause_btn,game.Pause); return true;
			case "restart": Press(game.restart,game.Restart); return true;
			case "share": game.preshot(); return true;
			case "rate": Press(RateUsManager._instance.panel,RateUsManager._instance.rate); return true;
			case "escape": Engine.Frame(false,true); return true;
		}
		if(words.Length != 2)
			return false;
		if(words[0] == "touch"){
			Touch(words[1]);
			return true;
		}
		float seconds;
		if((words[0] != "hold" && words[0] != "wait") || !float.TryParse(words[1],NumberStyles.Float,CultureInfo.InvariantCulture,out seconds))
			return false;
		for(int i=Mathf.RoundToInt(seconds/Engine.step);i>0;i--)
			Engine.Frame(words[0] == "hold");
		return true;
	}

	// The player touches the lowest active object with that tag.
	static void Touch(string tag){
		GameObject target = GameObject.FindGameObjectsWithTag(tag).OrderBy(g => g.transform.position.y).FirstOrDefault();
		if(target == null)
			Console.WriteLine("nothing tagged "+tag+" is on the screen");
		else
			Engine.Collide(player_mover.PlayerMover.gameObject,target);
	}

	// A button can be pressed only while it is shown and interactable.
	static void Press(GameObject button,Action click){
		CanvasGroup group = button.GetComponent<CanvasGroup>();
		if(!button.activeInHierarchy || (group != null && !group.interactable)){
			Console.WriteLine("that button is not on the screen");
			return;
		}
		click();
		Engine.Frame();
	}

	public static string Status(){
		player_mover game = player_mover.PlayerMover;
		string state = player_mover.IsInPause ? "paused" : player_mover.gameover ? "over" : game.first_hit < 1 ? "menu" : "running";
		string status = "score "+game.score_txt.text+" | streak "+game.streak_text.text+" | "+game.highscore_txt.text+" | "+game.total_txt.text+" | "+state;
		Vector3 cam = Camera.main.transform.localPosition;
		if(cam.x != 0 || cam.y != 0)
			status += " | camera shaking";
		if(game.restart.activeSelf)
			status += " | game-over panel, score "+game.Gmscore_txt.text+", alpha "+game.restart.GetComponent<CanvasGroup>().alpha.ToString("0.0",CultureInfo.InvariantCulture);
		if(game.msg_board.GetComponent<Animator>().GetBool("MOVEBOARD"))
			status += " | board: "+game.ach_msg.text;
		if(RateUsManager._instance.panel.activeSelf)
			status += " | rate dialog";
		return status;
	}
}
