/*
 * Coordinates saving, loading, starting a new game, respawning at the bed and taking screenshots
 * for one scene. SaveGame copies the live player and pet transforms into MyPlayer before
 * MyPlayer.Save writes them. LoadGame tries the current save format, then the old one, and then
 * LoadGame(ref) resets scene state before MyPlayer.Load and rebuilds spawns, autosave and world
 * cells around the restored position. NewGame and BtnMoveToBedClick follow the same
 * reset-then-teleport pattern and end with WorldEvents.PlayerTP. Awake must run first because
 * LoadGame(ref) and NewGame call autoSave.Load.
 */
using System.IO;
using BelnoFen.Game.Utility.WorldCell;
using UnityEngine;
/// <summary>
/// Сохранение загрузка игры
/// </summary>
public class SaveManager : MonoBehaviour
{
    //** ***************************** **//
    // Save load

    public WorldToCellLoad cellLoader;
    public SpawnResourceController spawnResourceController;
    public SpawnAnimalController spawnAnimalController;

    /// <summary>
    /// Guards TakeScreanShot against overlapping runs: it is set when a capture starts and cleared
    /// just before the callback is invoked.
    /// </summary>
    bool isSaveScreanShot = false;
    /// <summary>
    /// Holds the callback for the save in progress. It is invoked once at the end of SaveGame and
    /// then cleared, so a null argument means no callback runs.
    /// </summary>
    private System.Action AfterSave = null;
    private AutoSave autoSave;

    private void Awake()
    {
        // The AutoSave component is taken from this same GameObject; without it, LoadGame(ref) and
        // NewGame fail at autoSave.Load.
        autoSave = GetComponent<AutoSave>();
    }

    public void SaveOffers()
    {
        Survival.Interface.Game.Offer.OfferChecker.Instance.SaveAllOffers();
    }

    public void SavePets()
    {
    }

    public void SaveGame(System.Action afterSave = null, bool onCloud = false)
    {
        if (afterSave != null)
        {
            AfterSave = afterSave;
        }

        // The pet transform is copied only for an initialized pet, so the saved pet position
        // matches the live pet object.
        if (MyPlayer.instance.pet.IsInit)
        {
            MyPlayer.instance.pet.position = SceneIsland.instance.tameManager.Pet.transform.position;
            MyPlayer.instance.pet.rotation = SceneIsland.instance.tameManager.Pet.transform.rotation;
        }

        // The player transform must be copied before MyPlayer.Save, because LoadGame(ref) later
        // reads savePosition and saveRotation back to place the player.
        MyPlayer.instance.savePosition = UserControlPerson.instance.position;
        MyPlayer.instance.saveRotation = UserControlPerson.instance.rotation;
        MyPlayer.instance.Save(onCloud);

        // The callback runs only after MyPlayer.Save has returned.
        if (AfterSave != null)
        {
            AfterSave();
            AfterSave = null;
        }
        Resources.UnloadUnusedAssets();
    }

    public bool LoadGame(int slot)
    {
        SaveLoad data = new SaveLoad();
        // The current format is tried first and then the old one; either success falls through to
        // LoadGame(ref data).
        if (SaveController.LoadFromDisk(slot, out data))
        {

        }
        else if (SaveController.LoadFromDiskOld(slot, out data))
        {

        }
        else
        {
            // An error message is queued only when an old-format file exists but could not be
            // read. An empty slot with no file just returns false.
            if (File.Exists(SaveController.GetPathOldData(slot)))
            {
                DoOnMainThread.AddAction(() => WorldEvents.BigSystemMsg(Localization.GetText("#FileLoadErrorMessage")));
            }
            
            return false;
        }
        LoadGame(ref data);
        return true;
    }

    /// <summary>
    /// Only checks that the slot can be read; the loaded data is discarded and the scene is not
    /// changed.
    /// </summary>
    public bool LoadGameInMenu(int slot)
    {
        SaveLoad data = new SaveLoad();
        if (SaveController.LoadFromDisk(slot, out data))
        {
            return true;
        }
        else if (SaveController.LoadFromDiskOld(slot, out data))
        {
            return true;
        }
        else
        {
            if (File.Exists(SaveController.GetPathOldData(slot)))
            {
                DoOnMainThread.AddAction(() => WorldEvents.BigSystemMsg(Localization.GetText("#FileLoadErrorMessage")));
            }
            return false;
        }
    }

    /// <summary>
    /// Order matters: equipment, pet, despawned objects and UI are reset before MyPlayer.Load,
    /// SetPosition uses the savePosition that Load filled, and UpdateCells runs after the teleport
    /// so cells load around the new position.
    /// </summary>
    public void LoadGame(ref SaveLoad data)
    {
        QualityManager.isLow = data.IsPixelMod;
        MyPlayer.instance.UnEquipAll();
        MyPlayer.instance.pet.PetDieClose();
        spawnResourceController.ShowDespawed();
        spawnAnimalController.ShowDespawed();
        SceneController.instance.panelInteraction.OnGroundEnter();
        SceneController.instance.UnderwaterPanel.Hide();
        MyPlayer.instance.Load(ref data);
        UserControlPerson.instance.SetPosition(MyPlayer.instance.savePosition, MyPlayer.instance.saveRotation);
        SceneController.instance.panelInventoryFast.Load();
        spawnResourceController.Load();
        spawnAnimalController.Load();
        autoSave.Load();
        cellLoader.UpdateCells();
        WorldEvents.PlayerTP();
        // Riding is restored last, once the player has been teleported.
        if(MyPlayer.instance.pet.isRiding){
            SceneController.instance.panelInteractionTame.BtnSaddleClick();
        }
    }

    public void BtnResurrectClick()
    {
        // Откроем видео
        if (MyAppodeal.showRewardedVideo("Resurrect"))
        {
        }
        else
        { // видео не загрузилось
            // Raised only when the rewarded video could not be shown.
            WorldEvents.VideoNotLoad();
        }
    }

    public void BtnMoveToBedClick()
    {
        // On HARD difficulty the pet dies and unequipped items are dropped and deleted before
        // respawning. Every difficulty then records the death spot, moves to the bed and
        // resurrects.
        if (MyPlayer.instance.difficult.difficult == Difficult.HARD)
        { 
            MyPlayer.instance.pet.PetDie();
            SceneController.instance.panelInteractionTame.PetDie();
            MyPlayer.instance.DropNotEqip();
            MyPlayer.instance.DeleteNotEqip();
            SceneController.instance.panelInventoryFast.Load();
            SceneController.instance.panelAfterResurrect.Show();

        }
        // Recorded before SetPlayerOnBedPosition overwrites the player position.
        MyPlayer.instance.diePosition = UserControlPerson.instance.position;
        SetPlayerOnBedPosition();
        MyPlayer.instance.Resurrect();
        SceneController.instance.panelDie.Hide();
        cellLoader.UpdateCells();
    }

    public void SetPlayerOnBedPosition()
    {
        SceneOption.instance.panelOption.Hide();
        if (MyPlayer.instance.pet.isRiding)
        {
            // The player dismounts before the teleport.
            SceneController.instance.panelInteractionTame.BtnUnSaddleClick();
        }
        // A zero bedPosition is treated as "no bed", so the scene spawn point is used instead.
        if (MyPlayer.instance.bedPosition == Vector3.zero)
        {
            UserControlPerson.instance.position = GetSpawnPoint.GetPoint();
            UserControlPerson.instance.rotation = Quaternion.Euler(GetSpawnPoint.GetRotation());
        }
        else
        {
            UserControlPerson.instance.position = MyPlayer.instance.bedPosition;
            UserControlPerson.instance.rotation = Quaternion.Euler(Vector3.zero);
        }
        SceneController.instance.panelInteraction.OnGroundEnter();
        SceneController.instance.UnderwaterPanel.Hide();
        // Water flags are cleared because the player may have died or stood in water; stale values
        // would carry the water state to the new position.
        UserControlPerson.instance.m_Character.inWater = false;
        UserControlPerson.instance.m_Character.onWater = false;
        UserControlPerson.instance.m_Character._waterLine = 0f;

        WorldEvents.PlayerTP();
    }

    public void SetThirdPerson()
    {
        UserControlPerson.instance.SetAnimator(false);
    }

    public void NewGame()
    {
        MyPlayer.instance.Clear();
        MyPlayer.instance.UnEquipAll();
        MyPlayer.instance.pet.PetDie();
        spawnResourceController.ShowDespawed();
        spawnAnimalController.ShowDespawed();
        MyPlayer.instance.NewGame();
        UserControlPerson.instance.SetPosition(GetSpawnPoint.GetPoint(), Quaternion.Euler(GetSpawnPoint.GetRotation()));
        SceneController.instance.panelInteraction.OnGroundEnter();
        SceneController.instance.UnderwaterPanel.Hide();
        SceneController.instance.panelInventoryFast.Load();
        spawnResourceController.Load();
        spawnAnimalController.Load();
        SceneTutorial.instance.tutorialController.ResetStep();
        TOD_Weather  weather = GameObject.FindObjectOfType<TOD_Weather>();
        weather.Init();
        // Writes the fresh state at once, with onCloud set, before autoSave.Load and the quest
        // resets.
        SaveGame(onCloud: true);
        autoSave.Load();

        // Only the current slot's quest log and Started/Completed/Failed lists are cleared; other
        // slots keep theirs.
        Survival.Obritra.AtomicActionChecker.Instance.ClearLog(SaveController.CurrentSlot);
        Survival.Obritra.SceneQuest.Instance.MenuQuest.StartMenuShakeAnimation();
        ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Clear();
        ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].Clear();
        ParseObjects.instance.CurrentUserObritras.Failed[SaveController.CurrentSlot].Clear();
        ParseObjects.instance.obritra = null;
        UserControlPerson.instance.m_Character.inWater = false;
        UserControlPerson.instance.m_Character.onWater = false;
        UserControlPerson.instance.m_Character._waterLine = 0f;

        cellLoader.UpdateCells();
        WorldEvents.PlayerTP();
    }

    /// <summary>
    /// Coroutine that captures one frame from the dedicated screenshot camera. If a capture is
    /// already running it exits without calling the callback. The texture passed to the callback is
    /// destroyed as soon as the callback returns, so the callback must use or copy it
    /// synchronously.
    /// </summary>
    public System.Collections.IEnumerator TakeScreanShot(System.Action<Texture2D> callback, int resize = 2)
    {
        if (isSaveScreanShot)
        {
            yield break;
        }
        isSaveScreanShot = true;
        // Waits for the end of the frame so that rendering is complete before reading.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;

        RenderTexture rt = new RenderTexture(width, height, 24);
        Camera screenCam = SceneIsland.instance.CameraScreenShot;
        screenCam.gameObject.SetActive(true);
        screenCam.targetTexture = rt;
        screenCam.Render();
        screenCam.Render();
        RenderTexture.active = rt;
        // The texture is created with mipmaps because the resize path reads a mip level with
        // GetPixels(resize).
        Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, true);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
        screenShot.Apply();
        screenCam.gameObject.SetActive(false);
        // Clean
        screenCam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        // A resize of 1 returns the full-resolution capture with no downscale.
        if (resize == 1)
        {
            isSaveScreanShot = false;
            callback(screenShot);

            Destroy(screenShot);
            yield break;
        }
        // Resize
        int adjustedHeight = screenShot.height / (resize * resize);
        // Example: resize 2 on 1920x1080 gives 480x270, which matches mip level 2 (1920/4, 1080/4)
        // read below.
        int adjustedWidth = screenShot.width / (resize * resize);
        Texture2D screenShotResize = new Texture2D(adjustedWidth, adjustedHeight, TextureFormat.RGB24, false);

        screenShotResize.SetPixels(screenShot.GetPixels(resize));
        screenShotResize.Apply();

        isSaveScreanShot = false;
        callback(screenShotResize);

        Destroy(screenShotResize);
        // Clean up
        Destroy(screenShot);
    }
}
