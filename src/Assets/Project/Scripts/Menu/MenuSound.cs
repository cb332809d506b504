/*
 * Holds the menu and interface sound effects. Instance methods cover background, crackling,
 * fanfare and prize sounds, and can be wired to events. Static shortcuts for opening screens go
 * through the lazily found instance. Of these, only the background sound can be stopped, and only
 * the prize uses random playback.
 */
using UnityEngine;
using Survival.Interface.Game;
using Survival.Interface;

public class MenuSound : MonoBehaviour
{
	static MenuSound _instance;

	public static MenuSound instance
	{
		get
		{
			// Looked up once with FindObjectOfType and cached. Every static shortcut below depends
			// on this lookup.
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<MenuSound>();
			}
			return _instance;
		}
	}

	public MySound sndTakeScreenshot;
	public MySound sndBagClose;
	public MySound sndBagOpen;
	public MySound sndBuildMode;
	public MySound sndCraftOpen;
	public MySound sndDinoShopOpen;
	public MySound sndMapOpen;
	public MySound sndNoteOpen;
	public MySound sndShopOpen;
	public MySound Background;
	public MySound Crackling; 
	public MySound FanfaraStart;
	public MySound FanfaraEnd;
	public MySound Prize;
	
	public void BackgroundPlay() => Background.play();
	public void BackgroundStop() => Background.stop();
	public void CracklingPlay() => Crackling.play();
	public void FanfaraStartPlay() => FanfaraStart.play();
	public void FanfaraEndPlay() => FanfaraEnd.play();
	/// <summary>
	/// Prize picks a random clip through playRandom, while the other sounds here use play.
	/// </summary>
	public void PrizePlay() => Prize.playRandom();
	
	
	/// <summary>
	/// The static shortcuts let callers play a sound without holding a reference, but they need a
	/// MenuSound in the loaded scene.
	/// </summary>
	public static void TakeScreenshot () => instance.sndTakeScreenshot.play();
	public static void BagClose () => instance.sndBagClose.play();
	public static void InventoryOpen () => instance.sndBagOpen.play();

	public static void BuildMode () => instance.sndBuildMode.play();

	public static void CraftOpen () => instance.sndCraftOpen.play();

	public static void PetShopOpen () => instance.sndDinoShopOpen.play();

	public static void MapOpen () => instance.sndMapOpen.play();

	public static void QuestsOpen () => instance.sndNoteOpen.play();

	public static void ShopOpen () => instance.sndShopOpen.play();
}
