/*
 * Exposes the roulette panel through a static instance set in Awake.
 */
using UnityEngine;

public class SceneRoulette : MonoBehaviour {
	public static SceneRoulette instance;

    public Survival.Interface.Game.Roulette.PanelRoulette panelRoulette;
    

    void Awake () {
		instance = this;	
	}
}
