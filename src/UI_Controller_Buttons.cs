/*
 * Turns a button's name into its action for UI_Controller: screens and popups open or close, the
 * sound switches, pages open through Monetization_System, and the second-chance popup either waits
 * for a rewarded video or ends the round.
 */
using UnityEngine;

public partial class UI_Controller {

	#region "Buttons"

	/// <summary>
	/// Names not listed do nothing; noads and leftPanel open the same popup.
	/// </summary>
	void Button_Click(string name){
		switch(name){
			case "play":
				To_Game();
				break;
			case "replay":
				To_MainMenu();
				break;
			case "settings":
				Open_PP_SETTINGS();
				break;
			case "help":
				Open_PP_INFO();
				break;
			case "noads":
			case "leftPanel":
				Open_PP_NOADS();
				break;
			case "rightPanel":
				Hide_MainMenu_UI();
				Show_SKINS();
				break;
			case "close_skins":
				Hide_SKINS();
				break;
			case "sound":
				Switch_Sound();
				break;
			case "fb":
				Monetization_System.instance.TO_FB_Jalrotra();
				break;
			case "inst":
				Monetization_System.instance.TO_INSTAGRAM_Jalrotra();
				break;
			case "tw":
				Monetization_System.instance.TO_TW_Jalrotra();
				break;
			case "rate":
				Monetization_System.instance.Rate();
				break;
			case "leader":
				Social.ShowLeaderboardUI();
				break;
			case "videoContinue":
				// The round goes on only once the video has been watched.
				Monetization_System.instance.Show_Video((bool watched)=>{
					if(watched){
						Hide_SecondChance();
					}
				});
				break;
			case "skipContinue":
				Hide_SecondChance();
				GameOver_Delayed();
				break;
		}
	}

	#endregion
}
