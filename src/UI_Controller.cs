/*
 * Drives the game's screens (main menu, game-over screen, in-game overlay, pause counter,
 * second-chance prompt, skin picker and popups) by enabling canvases and running DOTween fades and
 * slides. Start wires each button to a string key for Button_Click, then staggers setup with
 * Invoke: LateStart at 0.2 s hides the other screens, and at 2.5 s the splash fades while the main
 * menu slides in. To_Game moves from menu to play, GameOver_Delayed leads to the game-over screen,
 * and closing the unlock, gift or wheel popups runs To_MainMenu. The static instance lets other
 * scripts call the public Show, Update and Close methods, and sound and vibration choices are
 * written to sSettings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public partial class UI_Controller : MonoBehaviour {

	[Space(10)]
	[SerializeField] private EventSystem UI_Global_Input;
	[Space(10)]
	[SerializeField] private SpriteRenderer splash;

	[Space(10)]
	[Header("_________Header___________________________________________")]
	[SerializeField] private CanvasGroup cgroup_header;
	/// <summary>
	/// Full-screen overlay used by Fade_Screen; it is enabled only while a fade runs.
	/// </summary>
	[SerializeField] private Image img_fade;

	[SerializeField] private CanvasGroup cgroup_gold;

	[Header("_________Main___________________________________________")]
	[Header("_Transitions_")]
	[Space(15)]
	[SerializeField] private UI_Effect_Base[] ui_effects_Main;
	[Space(6)]
	[SerializeField] private Canvas canvas_MAIN;
	[Header("_Buttons_")]
	[Space(6)]
	[SerializeField] private Button btn_Play;
	[SerializeField] private Button btn_FB;
	[SerializeField] private Button btn_INST;
	[SerializeField] private Button btn_TW;
	[SerializeField] private Button btn_Sound;
	[SerializeField] private Button btn_Vibro;
	[SerializeField] private Button btn_Settings;
	[SerializeField] private Button btn_Leader;
	[SerializeField] private Button btn_Rate;
	[SerializeField] private Button btn_Help;
	[Header("_Score_")]
	[Space(6)]
	[SerializeField] private CanvasGroup cgroup_ScoreMain;
	[SerializeField] private Text best_main;
	[Header("_Panels_")]
	[Space(6)]
	[SerializeField] private Button panel_main_left;
	[SerializeField] private Button panel_main_right;
	[SerializeField] private GameObject go_NOADS;
	[SerializeField] private GameObject go_PROMO;
	[Header("_Audio_")]
	[Space(6)]
	[SerializeField] private Image audio_icon;
	[SerializeField] private Image audio_icon_2;
	[SerializeField] private Sprite audio_en;
	[SerializeField] private Sprite audio_dis;
	[Header("_Vibro_")]
	[Space(6)]
	[SerializeField] private Image vibro_icon;
	[SerializeField] private Sprite vibro_en;
	[SerializeField] private Sprite vibro_dis;


	[Space(20)]
	[Header("_Transitions_")]
	[Header("_________Over___________________________________________")]
	[SerializeField] private UI_Effect_Base[] ui_effects_Over;
	[Space(6)]
	[SerializeField] private Canvas canvas_OVER;
	[SerializeField] private Image fade_over;
	[Header("_Buttons_")]
	[Space(6)]
	[SerializeField] private Button btn_RePlay;
	[SerializeField] private Button btn_FB_2;
	[SerializeField] private Button btn_INST_2;
	[SerializeField] private Button btn_Sound_2;
	[SerializeField] private Button btn_NoADS_2;
	[SerializeField] private Button btn_Leader_2;
	[SerializeField] private Button btn_Rate_2;
	[SerializeField] private Button btn_Help_2;
	[Header("_Score_")]
	[Space(6)]
	[SerializeField] private CanvasGroup cgroup_ScoreOver;
	[SerializeField] private Text score_over;
	[SerializeField] private UnityEngine.UI.Extensions.TextPic best_over;
	[Header("_Panels_")]
	[Space(6)]
	[SerializeField] private Button panel_over_left;
	[SerializeField] private Button panel_over_right;
	[Space(6)]
	[SerializeField] private GameObject go_VIDEO;
	[SerializeField] private GameObject go_UNLOCK;
	[SerializeField] private GameObject go_GIFT;


	[Space(20)]
	[Header("_________POPUPS___________________________________________")]
	[SerializeField] private Canvas canvas_PopUPs;
	[Space(7)]
	[SerializeField] private PopUP_INFO pp_info;
	[SerializeField] private PopUP_NOADS pp_noads;
	[SerializeField] private PopUP_BEST pp_best;
	[SerializeField] private PopUP_UNLOCK pp_unlock;
	[SerializeField] private PopUP_GIFT pp_gift;
	[SerializeField] private PopUP_SETTINGS pp_settings;
	[SerializeField] private Wheel_Controller pp_wheel;
	
	[Space(20)]
	[Header("_________InGame___________________________________________")]
	[SerializeField] private Canvas canvas_InGame;
	[SerializeField] private CanvasGroup cgroup_InGame;
	[SerializeField] private Animation anim_inGame_best;
	[Space(10)]
	[SerializeField] private Text score_inGame;
	[SerializeField] private Text best_inGame;
	[SerializeField] private Text gold_inGame;
	[Space(10)]
	[SerializeField] private GameObject[] gos_inGame;
	[Space(10)]
	[SerializeField] private GameObject go_pause;
	[SerializeField] private Text txt_pauseCounter;
	[Space(10)]
	[SerializeField] private GameObject go_continue;
	[SerializeField] private Button btnPlayContinue;
	[SerializeField] private Button btnSkipContinue;
	/// <summary>
	/// Its fill drains from 1 to 0 over 3 s while the second-chance prompt is up; the tween is
	/// killed on hide and on app pause.
	/// </summary>
	[SerializeField] private Image imgTimerContinue;

	[Space(20)]
	[Header("_________SKINS___________________________________________")]
	[SerializeField] private Canvas canvas_SKINS;
	[Space(7)]
	[SerializeField] private Skin_UI[] arr_skin_ui;
	[Space(7)]
	[SerializeField] private GameObject go_skin_popup;
	[SerializeField] private Button btn_skin_close;
	[SerializeField] private Text txt_skinCounter;

	/// <summary>
	/// Set in Awake so other scripts can reach this controller from their Start; a second instance
	/// would overwrite it.
	/// </summary>
	public static UI_Controller instance;

	/// <summary>
	/// Both start as true and change only through the ON, OFF and Switch methods; nothing here
	/// reads them back from sSettings.
	/// </summary>
	bool sound_enabled = true;
	bool vibro_enabled = true;
	static Dictionary<string, int> hv;

	/// <summary>
	/// Awake runs before any Start, so the instance exists when other objects' Start methods use
	/// it.
	/// </summary>
	private void Awake(){
		instance = this;
	}

	void Start () 
	{
		// Runs before the listeners are added, so the hidden menu buttons keep their listeners but
		// cannot be clicked while inactive.
		hideMenuBtn();
		// Each listener passes a fixed key to Button_Click; main and game-over copies of help, fb,
		// inst, leader and rate share the same key.
		btn_Play.onClick.AddListener (()=>{
			Button_Click("play");
		});
		btn_FB.onClick.AddListener(()=>{
			Button_Click("fb");
		});
		btn_INST.onClick.AddListener(()=>{
			Button_Click("inst");
		});
		btn_TW.onClick.AddListener(()=>{
			Button_Click("tw");
		});
		btn_Settings.onClick.AddListener(()=>{
			Button_Click("settings");
		});
		btn_Leader.onClick.AddListener(()=>{
			Button_Click("leader");
		});
		btn_Rate.onClick.AddListener(()=>{
			Button_Click("rate");
		});
		btn_Help.onClick.AddListener(()=>{
			Button_Click("help");
		});
		panel_main_left.onClick.AddListener(()=>{
			Button_Click("leftPanel");
		});
		panel_main_right.onClick.AddListener(()=>{
			Button_Click("rightPanel");
		});
		btn_Sound_2.onClick.AddListener(()=>{
			Button_Click("sound");
		});
		btn_RePlay.onClick.AddListener(()=>{
			Button_Click("replay");
		});
		btn_Help_2.onClick.AddListener(()=>{
			Button_Click("help");
		});
		btn_NoADS_2.onClick.AddListener(()=>{
			Button_Click("noads");
		});
		btn_INST_2.onClick.AddListener(()=>{
			Button_Click("inst");
		});
		btn_FB_2.onClick.AddListener(()=>{
			Button_Click("fb");
		});
		btn_Leader_2.onClick.AddListener(()=>{
			Button_Click("leader");
		});
		btn_Rate_2.onClick.AddListener(()=>{
			Button_Click("rate");
		});
		// The right game-over panel bypasses Button_Click and opens the popup for the current
		// offer.
		panel_over_right.onClick.AddListener(()=>{
			Offer_Click();
		});
		btnPlayContinue.onClick.AddListener(()=>{
			Button_Click("videoContinue");
		});
		btnSkipContinue.onClick.AddListener(()=>{
			Button_Click("skipContinue");
		});
		btn_skin_close.onClick.AddListener(()=>{
			Button_Click("close_skins");
		});

		// Invoke finds methods by name, so renaming any of these breaks the timed calls without a
		// compile error. The menu appears at 2.5 s together with the splash fade, and Game_Center
		// follows at 4 s.
		Invoke("LateStart", 0.2f);
		Invoke("Promo_Ad",2.5f);
		Invoke("Do_Splash",2.5f);
		Invoke("Show_MainMenu_UI",2.5f);

		Invoke("Game_Center",4f);

		// The same reset runs again whenever the skin picker closes in Hide_SKINS.
		Color_Controller.instance.Reset();

		// With this subscription a no-ads purchase hides the left main-menu panel at once, without
		// waiting for the menu to reopen.
		Monetization_System.instance.OnNoAdsBuy += Disable_Noads_Offer;

	}

	/// <summary>
	/// At 0.2 s, fades the header in and sends the game-over, in-game and popup screens to their
	/// hidden state so they start off.
	/// </summary>
	void LateStart(){
		Fade_Header(1f,0.4f);
		Hide_GameOver_UI();
		Hide_InGame_UI();
		Hide_PopUpsCanvas();
	}

	void Do_Splash(){
		splash.DOFade(0f,1).SetEase(Ease.OutCubic);
	}

	void Promo_Ad(){
		Monetization_System.instance.Request_Promo();
	}

	void Game_Center(){
		Monetization_System.instance.Auth_GameCenter();
	}

	/// <summary>
	/// Killing the timer tween stops the fill without running its OnComplete, so backgrounding
	/// during the second-chance prompt neither hides it nor starts the game-over sequence, and the
	/// bar stays where it stopped.
	/// </summary>
	void OnApplicationPause(bool pause){
		if(pause){
			if(go_continue.activeSelf){
				DOTween.Kill(imgTimerContinue);
			}
		}
	}

	/// <summary>
	/// Opens the popup matching the current offer, then hides the game-over screen; for an offer
	/// outside the three cases no popup opens and only the hide runs.
	/// </summary>
	void Offer_Click(){
		Offer_Enum current_offer = Game_Controller.instance.Get_Current_Offer();

		switch(current_offer){
			case Offer_Enum.New_Content:
				Open_PP_UnlockSkin();
				break;
			case Offer_Enum.Video_Wheel:
				Open_PP_Wheel();
				break;
			case Offer_Enum.Gift_Crystall:
				Open_PP_Gift();
				break;
		}

		Hide_GameOver_UI();

	}

	#region SETTINGS_SOUND_VIBRO

	/// <summary>
	/// Sets the flag, unmutes, stores 1 in settings and swaps both sound icons so the two copies
	/// stay in step.
	/// </summary>
	public void Sound_ON(){
		sound_enabled = true;
		Audio_Manager.instance.Resume_GlobalAudio();
		sSettings.instance.Set_Sound(1);
		audio_icon.sprite = audio_en;
		audio_icon_2.sprite = audio_en;
	}

	public void Sound_OFF(){
		sound_enabled = false;
		Audio_Manager.instance.Mute_GlobalAudio();
		sSettings.instance.Set_Sound(0);
		audio_icon.sprite = audio_dis;
		audio_icon_2.sprite = audio_dis;
	}

	/// <summary>
	/// Flips the flag, then calls ON or OFF, which set the same value again along with audio, the
	/// saved setting and the icons.
	/// </summary>
	public void Switch_Sound(){
		sound_enabled = !sound_enabled;

		if(sound_enabled){
			Sound_ON();
		}else{
			Sound_OFF();
		}
	}

	/// <summary>
	/// Unlike sound, only one vibration icon is updated.
	/// </summary>
	public void Vibro_ON(){
		vibro_enabled = true;
		vibro_icon.sprite = vibro_en;
		Vibro_Controller.instance.Vibrate_ON();
		sSettings.instance.Set_Vibro(1);
	}

	public void Vibro_OFF(){
		vibro_enabled = false;
		vibro_icon.sprite = vibro_dis;
		Vibro_Controller.instance.Vibrate_OFF();
		sSettings.instance.Set_Vibro(0);
	}

	public void Switch_Vibro(){
		vibro_enabled = !vibro_enabled;

		if(vibro_enabled){
			Vibro_ON();
		}else{
			Vibro_OFF();
		}
	}

	#endregion

	#region SCORE

	/// <summary>
	/// Writes the same text to the game-over and in-game labels.
	/// </summary>
	public void Update_Score(int s){
		string score = s.ToString();
		score_over.text = score;
		score_inGame.text = score;
	}

	public void Update_Gold(int gold){
		gold_inGame.text = gold.ToString();
	}

	/// <summary>
	/// The game-over label gets the prefix "best ", e.g. 42 becomes "best 42", while the menu and
	/// in-game labels show the bare number.
	/// </summary>
	public void Update_Best(int s){
		string score = s.ToString();
		best_main.text = score;
		best_over.text = "best " + score;
		best_inGame.text = score;
	}

	public void New_Best_Anim(){
		anim_inGame_best.Play();
	}

	#endregion

	#region GAMEOVER
	public void GameOver_Delayed(){
		StartCoroutine(IE_GameOver());
	}

	/// <summary>
	/// Waits 0.6 s, calls Check_Inter, then waits 0.4 s more, so the game-over screen appears 1 s
	/// after GameOver_Delayed is called.
	/// </summary>
	IEnumerator IE_GameOver(){
		yield return new WaitForSeconds(0.6f);
		Monetization_System.instance.Check_Inter();
		yield return new WaitForSeconds(0.4f);
		To_GameOver();
	}
	#endregion

	#region GAME_FLOW


	void To_GameOver(){
		Hide_InGame_UI();
		Show_GameOver_UI();
	}

	/// <summary>
	/// Runs a 0.3 s fade (plus its 0.2 s hold) while the game-over screen leaves and the menu
	/// returns, then resets Game_Controller.
	/// </summary>
	void To_MainMenu(){
		Fade_Screen(0.3f);
		Hide_GameOver_UI();
		Show_MainMenu_UI();
		Fade_Header(1f,0.4f);
		Game_Controller.instance.Reset();
	}

	/// <summary>
	/// Hides the menu and header, shows the overlay, starts the game, then calls the two
	/// Monetization_System updates in that order.
	/// </summary>
	void To_Game(){
		Hide_MainMenu_UI();
		Fade_Header(0f,0.4f);
		Show_InGame_UI();
		Game_Controller.instance.Start_Game();
		Monetization_System.instance.Update_GDPRHeyzap();
		Monetization_System.instance.Pause_Heyzap();
	}

	/// <summary>
	/// Tweens the header group's alpha to f over time seconds; 1 shows it, 0 hides it.
	/// </summary>
	void Fade_Header(float f,float time){
		cgroup_header.DOFade(f,time).SetEase(Ease.OutQuint);
	}
	#endregion

	#region OFFERS / PROMOS

	/// <summary>
	/// Called on a no-ads purchase and whenever the menu shows with no-ads already unlocked.
	/// </summary>
	void Disable_Noads_Offer(){
		panel_main_left.gameObject.SetActive(false);
	}

	#endregion

	#region SHOW_HIDE_UI

	/// <summary>
	/// Enables the canvas, runs each Show effect, slides both side panels back to their
	/// Multi_Res_Info x values and fades in the score; the no-ads check comes last so the left
	/// panel stays hidden once unlocked.
	/// </summary>
	void Show_MainMenu_UI(){
		canvas_MAIN.enabled = true;
		for(int i=0;i<ui_effects_Main.Length;i++){
			ui_effects_Main[i].Show();
		}
		float pos_left = panel_main_left.GetComponent<Multi_Res_Info>().Get_Value();

		panel_main_left.GetComponent<RectTransform>().DOAnchorPosX(pos_left,0.4f).SetEase(Ease.OutQuint);

		float pos_right = panel_main_right.GetComponent<Multi_Res_Info>().Get_Value();
		panel_main_right.GetComponent<RectTransform>().DOAnchorPosX(pos_right,0.4f).SetEase(Ease.OutQuint);

		cgroup_ScoreMain.DOFade(1f,0.4f).SetEase(Ease.OutQuint);

		if(Monetization_System.instance.NoAds_Unlocked()){
			Disable_Noads_Offer();
		}

	}



	/// <summary>
	/// Reverse of the show: effects hide, left panel goes to its value minus 400 and right to its
	/// value plus 400 (both at 120 gives -280 and 520), and the canvas turns off only when the 0.4
	/// s score fade ends.
	/// </summary>
	void Hide_MainMenu_UI(){
		for(int i=0;i<ui_effects_Main.Length;i++){
			ui_effects_Main[i].Hide();
		}
		float pos_left = panel_main_left.GetComponent<Multi_Res_Info>().Get_Value();

		panel_main_left.GetComponent<RectTransform>().DOAnchorPosX(pos_left - 400,0.4f).SetEase(Ease.OutQuint);

		float pos_right = panel_main_right.GetComponent<Multi_Res_Info>().Get_Value();
		panel_main_right.GetComponent<RectTransform>().DOAnchorPosX(pos_right + 400,0.4f).SetEase(Ease.OutQuint);

		cgroup_ScoreMain.DOFade(0f,0.4f).SetEase(Ease.OutQuint).OnComplete(
			() => {
				canvas_MAIN.enabled = false;
			}
		);

	}

	
	/// <summary>
	/// Game-over buttons are hidden again on every call, then the backdrop fades to half alpha and
	/// the panels and score come in.
	/// </summary>
	void Show_GameOver_UI(){
		hideGameOverBtn();

		canvas_OVER.enabled = true;
		fade_over.enabled = true;

		fade_over.DOFade(0.5f,0.5f).SetEase(Ease.OutQuint);
		for(int i=0;i<ui_effects_Over.Length;i++){
			ui_effects_Over[i].Show();
		}

		float pos_left = panel_over_left.GetComponent<Multi_Res_Info>().Get_Value();

		panel_over_left.GetComponent<RectTransform>().DOAnchorPosX(pos_left,0.4f).SetEase(Ease.OutQuint);
		float pos_right = panel_over_right.GetComponent<Multi_Res_Info>().Get_Value();
		panel_over_right.GetComponent<RectTransform>().DOAnchorPosX(pos_right,0.4f).SetEase(Ease.OutQuint);

		cgroup_ScoreOver.DOFade(1f,0.5f).SetEase(Ease.OutQuint);

		Offer_Enum current_offer = Game_Controller.instance.Get_Current_Offer();

		// Each case sets the right panel and its three child objects so at most one child is
		// active; any other offer value leaves them as they were.
		switch(current_offer){
			case Offer_Enum.None:
				panel_over_right.gameObject.SetActive(false);
				go_UNLOCK.SetActive(false);
				go_GIFT.SetActive(false);
				go_VIDEO.SetActive(false);
				break;
			case Offer_Enum.New_Content:
				panel_over_right.gameObject.SetActive(true);
				go_UNLOCK.SetActive(true);
				go_GIFT.SetActive(false);
				go_VIDEO.SetActive(false);
				break;
			case Offer_Enum.Video_Wheel:
				panel_over_right.gameObject.SetActive(true);
				go_UNLOCK.SetActive(false);
				go_GIFT.SetActive(false);
				go_VIDEO.SetActive(true);
				break;
			case Offer_Enum.Gift_Crystall:
				panel_over_right.gameObject.SetActive(true);
				go_UNLOCK.SetActive(false);
				go_GIFT.SetActive(true);
				go_VIDEO.SetActive(false);
				break;
		}

		// A passed milestone is marked, opens the best popup and skips Check_SquarePromo for this
		// game over; otherwise the promo check runs.
		bool bShowNoAds = false;

		if (Game_Controller.instance.Is_MileStonePassed()){
			Game_Controller.instance.Set_NewMilestoneState();
			Open_PP_BEST();
			bShowNoAds = true;
		}

		if(!bShowNoAds){
			Monetization_System.instance.Check_SquarePromo();
		}


	}

	/// <summary>
	/// Slides panels outward by 400 and fades score and backdrop, disabling the canvas and backdrop
	/// only when their fades finish; the square promo is removed right away.
	/// </summary>
	void Hide_GameOver_UI(){
		for(int i=0;i<ui_effects_Over.Length;i++){
			ui_effects_Over[i].Hide();
		}

		float pos_left = panel_over_left.GetComponent<Multi_Res_Info>().Get_Value();
		panel_over_left.GetComponent<RectTransform>().DOAnchorPosX(pos_left - 400,0.4f).SetEase(Ease.OutQuint);
		float pos_right = panel_over_right.GetComponent<Multi_Res_Info>().Get_Value();
		panel_over_right.GetComponent<RectTransform>().DOAnchorPosX(pos_right + 400,0.4f).SetEase(Ease.OutQuint);

		cgroup_ScoreOver.DOFade(0f,0.4f).SetEase(Ease.OutQuint).OnComplete(
			() => {
				canvas_OVER.enabled = false;
			}
		);

		fade_over.DOFade(0f,0.5f).SetEase(Ease.OutQuint).OnComplete(
			() => {
				fade_over.enabled = false;
			}
		);
		
		Monetization_System.instance.Remove_SquarePromo();
	}

	/// <summary>
	/// A play count below 1 hides every gos_inGame object; any later play shows them all.
	/// </summary>
	void Show_InGame_UI(){
		canvas_InGame.enabled = true;
		cgroup_InGame.DOFade(1f, 0.4f).SetEase(Ease.OutQuint);

		if(sSettings.instance.Get_PlayCount()<1){
			for(int i=0;i<gos_inGame.Length;i++){
				gos_inGame[i].SetActive(false);
			}
		}else{
			for(int i=0;i<gos_inGame.Length;i++){
				gos_inGame[i].SetActive(true);
			}
		}

		// Samples the "in_game_best" clip at time 0 with full weight, then disables the state, so
		// the best animation is reset to its first pose without playing; the clip name must exist
		// or the state lookup returns null.
		AnimationState state =  anim_inGame_best["in_game_best"];
		state.enabled = true;
		state.normalizedTime = 0f;
		state.weight = 1f;
		anim_inGame_best.Sample();
		state.enabled = false;

	}

	/// <summary>
	/// The canvas is enabled first so the 0.4 s fade-out is visible even if it was off, and it is
	/// turned off in OnComplete.
	/// </summary>
	void Hide_InGame_UI(){
		canvas_InGame.enabled = true;
		cgroup_InGame.DOFade(0f, 0.4f).SetEase(Ease.OutQuint).OnComplete(
			() => {
				canvas_InGame.enabled = false;
			}
		);
	}

	#endregion

	#region UI_PAUSE
	public void Show_PauseCounter(){
		go_pause.SetActive(true);
	}

	public void Update_PauseCounter(int k){
		txt_pauseCounter.text = k.ToString();
	}

	public void Hide_PauseCounter(){
		go_pause.SetActive(false);
	}

	/// <summary>
	/// Refills the bar and drains it linearly over 3 s; if it runs out, the prompt hides and
	/// GameOver_Delayed starts, so the game-over screen shows about 4 s after the prompt unless
	/// Hide_SecondChance kills the tween first.
	/// </summary>
	public void Show_SecondChance(){
		Debug.Log("xxz Show Second Chance");
		go_continue.SetActive(true);
		imgTimerContinue.fillAmount = 1f;
		imgTimerContinue.DOFillAmount(0f,3f).SetEase(Ease.Linear).OnComplete(()=>{
			Hide_SecondChance();
			GameOver_Delayed();
		});
	}

	/// <summary>
	/// Killing the tween by its target keeps its OnComplete from firing after a button has closed
	/// the prompt.
	/// </summary>
	public void Hide_SecondChance(){
		go_continue.SetActive(false);
		DOTween.Kill(imgTimerContinue);
	}

	#endregion

	#region UI_SKINS

	/// <summary>
	/// Activates the popup, slides its "content" child to (0, 960) over 0.4 s and refreshes every
	/// cell; the child must be named exactly "content" or Find returns null.
	/// </summary>
	public void Show_SKINS(){
		canvas_SKINS.enabled = true;
		RectTransform rect_content = go_skin_popup.transform.Find("content").GetComponent<RectTransform>();
		go_skin_popup.SetActive(true);
		rect_content.DOAnchorPos(new Vector2(0f,960f),0.4f).SetEase(Ease.OutQuint);
		
		Update_SkinUI();
	}

	/// <summary>
	/// Brings the main menu back at once while the content slides to (0, -650); the popup and
	/// canvas are disabled only when the slide ends.
	/// </summary>
	public void Hide_SKINS(){
		Show_MainMenu_UI();
		RectTransform rect_content = go_skin_popup.transform.Find("content").GetComponent<RectTransform>();
		rect_content.DOAnchorPos(new Vector2(0f,-650f),0.4f).SetEase(Ease.OutQuint).OnComplete(()=>{
			go_skin_popup.SetActive(false);
			canvas_SKINS.enabled = false;
		});

		Color_Controller.instance.Reset();
	}

	/// <summary>
	/// First pass counts unlocked skins and gives each cell the normal or locked sprite and colour;
	/// second pass outlines only the cell whose ID matches the current skin. With 5 unlocked among
	/// 12 cells the text reads "5/12".
	/// </summary>
	void Update_SkinUI(){
		int skin_counter = 0;
		for (int i = 0; i < arr_skin_ui.Length; i++){
			string skin_id = arr_skin_ui[i].Get_ID();
			Skin_Controller.Skin skin = Skin_Controller.instance.Get_Skin(skin_id);
			if(!skin.Is_Locked()){
				skin_counter++;
				arr_skin_ui[i].Set_Data (skin.sprite_normal, skin.color_normal, true);
			}else{
				arr_skin_ui[i].Set_Data (skin.sprite_locked, skin.color_locked, false);
			}
		}

		for (int i = 0; i < arr_skin_ui.Length; i++){
			arr_skin_ui[i].Set_Outline(false); 
			string sid = Skin_Controller.instance.Get_currentSkinID();
			if(sid == arr_skin_ui[i].Get_ID()){
				arr_skin_ui[i].Set_Outline(true); 
			}
		}

		// The total shown after the slash is the number of skin cells.
		txt_skinCounter.text = skin_counter.ToString() + "/" + arr_skin_ui.Length;

	}

	/// <summary>
	/// Collects indexes of locked cells that are not social, picks one at random, unlocks and
	/// selects it and increments the unlock count in sSettings. At least one such cell must exist:
	/// with an empty list Random.Range(0, 0) returns 0 and locked_elements[0] throws.
	/// </summary>
	public void Random_Skin_Unlock(){
		List<int> locked_elements = new List<int>();
		for (int i = 0; i < arr_skin_ui.Length; i++){
			string skin_id = arr_skin_ui[i].Get_ID();
			Skin_Controller.Skin skin = Skin_Controller.instance.Get_Skin(skin_id);
			if(skin.Is_Locked() && !arr_skin_ui[i].Is_Social() ){
				locked_elements.Add(i);
			}
		}
		int unlock_index = locked_elements[Random.Range(0, locked_elements.Count)];
		arr_skin_ui[unlock_index].Unlock_Skin();
		Select_Skin(arr_skin_ui[unlock_index]);
		sSettings.instance.Increment_SkinUnlock();
	}

	/// <summary>
	/// Locked skins are ignored. Otherwise the skin becomes current, only its cell keeps an
	/// outline, and the picker closes 0.1 s later.
	/// </summary>
	public void Select_Skin(Skin_UI skin_ui){
		Skin_Controller.Skin skin = Skin_Controller.instance.Get_Skin(skin_ui.Get_ID());
		if(skin.Is_Locked()){
			return;
		}

		Skin_Controller.instance.Set_currentSkin(skin_ui.Get_ID());
		for (int i = 0; i < arr_skin_ui.Length; i++){
			arr_skin_ui[i].Set_Outline(false);
		}
		skin_ui.Set_Outline(true);

		Invoke("Hide_SKINS",0.1f);
	}

	/// <summary>
	/// A locked skin calls the Monetization_System method for its social type, then
	/// IE_Select_SkinSocial unlocks it after a delay; an unlocked one is selected like any other
	/// skin.
	/// </summary>
	public void Select_SkinSocial(Skin_UI skin_ui,SocialType social_type){
		Skin_Controller.Skin skin = Skin_Controller.instance.Get_Skin(skin_ui.Get_ID());
		if(skin.Is_Locked()){
			switch(social_type){
				case SocialType.fb:
					Monetization_System.instance.TO_FB_Telbetor();
					break;
				case SocialType.tw:
					Monetization_System.instance.TO_TW_Telbetor();
					break;
				case SocialType.inst:
					Monetization_System.instance.TO_INSTAGRAM_Telbetor();
					break;
			}
			StartCoroutine(IE_Select_SkinSocial(skin_ui));
		}else{
			Select_Skin(skin_ui);
		}
	}

	/// <summary>
	/// Timeline: unlock at 1 s, refresh the cells at 1.2 s, make the skin current and outline it,
	/// then hide the picker at 1.4 s. It sets the skin without rechecking the lock state as
	/// Select_Skin does.
	/// </summary>
	IEnumerator IE_Select_SkinSocial(Skin_UI skin_ui){
		yield return new WaitForSeconds(1f);
		skin_ui.Unlock_Skin();
		yield return new WaitForSeconds(0.2f);
		Update_SkinUI();
		Skin_Controller.instance.Set_currentSkin(skin_ui.Get_ID());
		for (int i = 0; i < arr_skin_ui.Length; i++){
			arr_skin_ui[i].Set_Outline(false);
		}
		skin_ui.Set_Outline(true);

		Invoke("Hide_SKINS",0.2f);
	}

	#endregion

	#region POPUPS

	void Hide_PopUpsCanvas(){
		canvas_PopUPs.enabled = false;
	}

	/// <summary>
	/// Each Open_PP method enables the shared popup canvas, activates that popup's root and resets
	/// it; the best, unlock, gift and wheel versions also run Fade_Screen(0.2f).
	/// </summary>
	void Open_PP_INFO(){
		canvas_PopUPs.enabled = true;
		pp_info.main_gb.SetActive(true);
		pp_info._Reset();
	}

	public void Close_PP_INFO(){
		StartCoroutine(IE_Close_PP_INFO());
	}

	/// <summary>
	/// WaitForSeconds(0f) still suspends until a later frame, so the close happens after the
	/// current click handling has finished.
	/// </summary>
	IEnumerator IE_Close_PP_INFO(){
		yield return new WaitForSeconds(0f);
		canvas_PopUPs.enabled = false;
		pp_info.main_gb.SetActive(false);
	}

	void Open_PP_SETTINGS(){
		canvas_PopUPs.enabled = true;
		pp_settings.main_gb.SetActive(true);
		pp_settings._Reset();
	}

	public void Close_PP_SETTINGS(){
		StartCoroutine(IE_Close_PP_SETTINGS());
	}

	IEnumerator IE_Close_PP_SETTINGS(){
		yield return new WaitForSeconds(0f);
		canvas_PopUPs.enabled = false;
		pp_settings.main_gb.SetActive(false);
	}

	void Open_PP_NOADS(){
		canvas_PopUPs.enabled = true;
		pp_noads.main_gb.SetActive(true);
		pp_noads._Reset();
	}

	public void Close_PP_NOADS(){
		StartCoroutine(IE_Close_PP_NOADS());
	}

	IEnumerator IE_Close_PP_NOADS(){
		yield return new WaitForSeconds(0f);
		canvas_PopUPs.enabled = false;
		pp_noads.main_gb.SetActive(false);
	}

	/// <summary>
	/// Pushes the current best from Game_Controller into the popup after its reset.
	/// </summary>
	void Open_PP_BEST(){
		Fade_Screen(0.2f);
		canvas_PopUPs.enabled = true;
		pp_best.main_gb.SetActive(true);
		pp_best._Reset();
		pp_best.Update_Best(Game_Controller.instance.Get_Best());
	}

	public void Close_PP_BEST(){
		StartCoroutine(IE_Close_PP_BEST());
	}

	/// <summary>
	/// With Fade_Screen(0.2f) the overlay reaches full alpha at 0.1 s, matching this wait, so the
	/// popup disappears behind it before the 0.2 s hold and fade-out.
	/// </summary>
	IEnumerator IE_Close_PP_BEST(){
		Fade_Screen(0.2f);
		yield return new WaitForSeconds(0.1f);
		canvas_PopUPs.enabled = false;
		pp_best.main_gb.SetActive(false);
	}

	void Open_PP_UnlockSkin(){
		Fade_Screen(0.2f);
		canvas_PopUPs.enabled = true;
		pp_unlock.main_gb.SetActive(true);
		pp_unlock._Reset();
	}

	public void Close_PP_UnlockSkin(){
		StartCoroutine(IE_Close_PP_UnlockSkin());
	}

	/// <summary>
	/// Returns to the main menu, and the rate call runs only when the unlocked-skin count is
	/// exactly 3, so higher counts do not trigger it again.
	/// </summary>
	IEnumerator IE_Close_PP_UnlockSkin(){
		Fade_Screen(0.2f);
		yield return new WaitForSeconds(0.1f);
		canvas_PopUPs.enabled = false;
		pp_unlock.main_gb.SetActive(false);
		To_MainMenu();

		if(sSettings.instance.Get_UnlockedSkinsCount() == 3){
			Monetization_System.instance.Rate();
		}
		
	}

	void Open_PP_Gift(){
		Fade_Screen(0.2f);
		canvas_PopUPs.enabled = true;
		pp_gift.main_gb.SetActive(true);
		pp_gift._Reset();
	}

	public void Close_PP_Gift(){
		StartCoroutine(IE_Close_PP_Gift());
	}

	IEnumerator IE_Close_PP_Gift(){
		Fade_Screen(0.2f);
		yield return new WaitForSeconds(0.1f);
		canvas_PopUPs.enabled = false;
		pp_gift.main_gb.SetActive(false);
		To_MainMenu();
	}

	/// <summary>
	/// The wheel is prepared with Init instead of _Reset.
	/// </summary>
	void Open_PP_Wheel(){
		Fade_Screen(0.2f);
		canvas_PopUPs.enabled = true;
		pp_wheel.main_gb.SetActive(true);
		pp_wheel.Init();
	}

	public void Close_PP_Wheel(){
		StartCoroutine(IE_Close_PP_Wheel());
	}

	IEnumerator IE_Close_PP_Wheel(){
		Fade_Screen(0.2f);
		yield return new WaitForSeconds(0.1f);
		canvas_PopUPs.enabled = false;
		pp_wheel.main_gb.SetActive(false);
		To_MainMenu();
	}

	#endregion

	/// <summary>
	/// Fades the overlay in over time/2, holds 0.2 s, fades out over time/2 and disables it; 0.2
	/// gives 0.1 s in, 0.2 s hold, 0.1 s out, 0.4 s in all.
	/// </summary>
	public void Fade_Screen(float time){
		img_fade.enabled = true;
		img_fade.DOFade(1f,time/2f).SetEase(Ease.OutQuint).OnComplete(()=>{
				img_fade.DOFade(0f,time/2f).SetEase(Ease.OutQuint).SetDelay(0.2f).OnComplete(()=>{
					img_fade.enabled = false;
				});
		});
	}


	#region "Buttons"

	/// <summary>
	/// These private handlers pass the same keys as the listeners in Start, calling Button_Click or
	/// Offer_Click directly.
	/// </summary>
	private void OnPlayClick () {
		Button_Click("play");
	}

	private void OnFBClick () {
		Button_Click("fb");
	}

	private void OnInstaClick () {
		Button_Click("inst");
	}

	private void OnTwitterClick () {
		Button_Click("tw");
	}

	private void OnSettingsClick () {
		Button_Click("settings");
	}

	private void OnLeaderClick () {
		Button_Click("leader");
	}

	private void OnRateClick () {
		Button_Click("rate");
	}

	private void OnHelpClick () {
		Button_Click("help");
	}

	private void OnLeftMenuClick () {
		Button_Click("leftPanel");
	}

	private void OnRightMenuClick () {
		Button_Click("rightPanel");
	}

	private void OnSoundClick () {
		Button_Click("sound");
	}

	private void OnReplayClick () {
		Button_Click("replay");
	}

	private void OnHelp2Click () {
		Button_Click("help");
	}

	private void OnNoAdsClick () {
		Button_Click("noads");
	}

	private void OnInstaClick2 () {
		Button_Click("inst");
	}

	private void OnFBClick2 () {
		Button_Click("fb");
	}

	private void OnLeaderClick2 () {
		Button_Click("leader");
	}

	private void OnRateClick2 () {
		Button_Click("rate");
	}

	private void OnOverRightClick1 () {
		Offer_Click();
	}

	private void OnPlayContinueClick () {
		Button_Click("videoContinue");
	}

	private void OnSkipContinueClick () {
		Button_Click("skipContinue");
	}

	private void OnSkinCloseClick () {
		Button_Click("close_skins");
	}

	#endregion


	/// <summary>
	/// Deactivates the left no-ads panel and the settings, fb, tw, inst, help, rate and leader
	/// buttons of the main menu; Start calls it before any listener is added.
	/// </summary>
	public void hideMenuBtn()
    {
		Debug.Log("xxz hide menu btn");

		Debug.Log("xxz 隐藏左边no ads面板");
		panel_main_left.gameObject.SetActive(false);

		Debug.Log("xxz 隐藏设置按钮");
		btn_Settings.gameObject.SetActive(false);

		Debug.Log("xxz 隐藏fb");
		btn_FB.gameObject.SetActive(false);

		Debug.Log("xxz 隐藏tw");
		btn_TW.gameObject.SetActive(false);

		Debug.Log("xxz 隐藏instance game");
		btn_INST.gameObject.SetActive(false);

		Debug.Log("xxz 隐藏帮助");
		btn_Help.gameObject.SetActive(false);

		Debug.Log("xxz 隐藏rater");
		btn_Rate.gameObject.SetActive(false);

		Debug.Log("xxz 隐藏rank");
		btn_Leader.gameObject.SetActive(false);
	}

	/// <summary>
	/// Deactivates the no-ads, rate, sound, inst, fb, help and leader buttons of the game-over
	/// screen; Show_GameOver_UI calls it on every showing, leaving replay and the offer panels.
	/// </summary>
	public void hideGameOverBtn()
    {
		Debug.Log("xxz 游戏结束   隐藏no ads");
		btn_NoADS_2.gameObject.SetActive(false);

		Debug.Log("xxz 游戏结束   隐藏rater");
		btn_Rate_2.gameObject.SetActive(false);

		Debug.Log("xxz 游戏结束   隐藏声音");
		btn_Sound_2.gameObject.SetActive(false);

		Debug.Log("xxz 游戏结束   隐藏instance");
		btn_INST_2.gameObject.SetActive(false);

		Debug.Log("xxz 游戏结束   隐藏fb");
		btn_FB_2.gameObject.SetActive(false);

		Debug.Log("xxz 游戏结束   隐藏help");
		btn_Help_2.gameObject.SetActive(false);

		Debug.Log("xxz 游戏结束   隐藏rank");
		btn_Leader_2.gameObject.SetActive(false);
	}

	}
