/*
 * Reads player input and forwards it to ThirdPersonCharacter. Jump presses are polled in Update
 * and movement axes are sent each FixedUpdate. Holding Left Shift passes isRun false, halving the
 * move.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
 
 [RequireComponent(typeof(ThirdPersonCharacter))]
 public class ThirdPersonUserControl : MonoBehaviour {
     private ThirdPersonCharacter m_Character;
     private Vector3 m_Move;

     private void Start() {
         m_Character = GetComponent<ThirdPersonCharacter>();
     }

     private void Update() {
         if (CrossPlatformInputManager.GetButtonDown("Jump"))
         {
             JumpButtonClick();
         }
     }

     public void JumpButtonClick() {
         m_Character.Jump();
     }

     private void FixedUpdate() {
         float h = CrossPlatformInputManager.GetAxis("Horizontal");
         float v = CrossPlatformInputManager.GetAxis("Vertical");

         Vector2 axis = new Vector2(h, v);
         // Diagonal input (1,1) has length 1.414 and is scaled to (0.707,0.707), so diagonals
         // aren't faster.
         if(axis.sqrMagnitude > 1f) {
             axis.Normalize();
         }
         m_Character.Move(axis, !Input.GetKey(KeyCode.LeftShift));
     }
 }
