/*
 * Holds references to the island's player, camera, gameplay managers and spawn controllers, and
 * publishes itself as a static instance in Awake so other scripts can reach them.
 */
using UnityEngine;

public class SceneIsland : MonoBehaviour {
    public static SceneIsland instance;

    public Transform player;   
    public ThirdPersonCharacter thirdPersonCharacter;
    public ThirdPersonCameraController cameraController;    
    public PlayerAutoTarget playerAutoTarget;    
    public TameManager tameManager;
    public SaveManager saveManager;

    public Camera CameraScreenShot;

    public AverageFPS averageFPS;
    public SpawnBuildingController spawnBuildingController;
    public SpawnResourceController spawnResourceController;
    public SpawnAnimalController spawnAnimalController;

    /// <summary>
    /// The fields below are grouped in the Inspector under an admin-panel header.
    /// </summary>
    [Header("panel Admin only")]
    public WeatherUpdateer weatherUpdater;
    public GameObject consoleObj;
    public GameObject fpsObj;

    void Awake () {
		instance = this;	
	}
}
