/*
 * Serializable, so a component that holds it shows all these references as one group in the Unity
 * Inspector; it has no logic, and an unset field stays null.
 */
using System;
using UnityEngine;

// The HUD objects that the tutorial hides and shows step by step.
[Serializable]
public class TutorialObjectStruct
{
    public GameObject PanelSliders;
    public GameObject BtnJump;
    public GameObject BtnRun;
    public GameObject BtnAction;
    public GameObject bntbuild;
    public GameObject btnShareScreen;
    public GameObject BtnRoulette;
    public GameObject BtnSales;
    public GameObject BtnOpenOffer;
    public GameObject SpecialButton;
    public GameObject BtnSwitchCamera;
    public GameObject BtnSettings;
    public GameObject PanelFastInventory;
    public GameObject btnInventory;
    public GameObject panelJoystick;
    public GameObject BuildButton;
    public GameObject MountButton;
}
