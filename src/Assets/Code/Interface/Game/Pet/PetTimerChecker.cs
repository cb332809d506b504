/*
 * Keeps per-save-slot resurrection timers for dead pets and resurrects each pet once its timer
 * ends. Awake loads the collection from ParseObjects, creating three empty slot lists when absent,
 * and starts a one-second tick that ignores time scale. While enabled the component adds a timer
 * on every EventTamePetDie, and pausing or quitting writes the collection back to ParseObjects.
 * Lookups index the lists with SaveController.CurrentSlot and match timers by pet name, using
 * network UTC time.
 */
using Survival.Interface.Game.Tutorial;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zenject;

namespace Survival.Interface.Game.Pet
{
    public class PetTimerChecker : MonoBehaviour
    {

        public PetResurrectionTimersCollection Timers;

        private IDisposable _interval;

        private void LoarTimers()
        {
            Timers = ParseObjects.instance.TimerResPetCollection;
            if (Timers == null)
            {
                Timers = new PetResurrectionTimersCollection();
            }

            if (Timers.Timers == null)
            {
                // One list per save slot, indices 0 to 2, matching the range CheckTimers accepts.
                Timers.Timers = new List<PetRessurectionTimer>[3];
                for (int i = 0; i < 3; ++i)
                {
                    Timers.Timers[i] = new List<PetRessurectionTimer>();
                }
            }
        }

        /// <summary>
        /// End time is server UTC plus the template's ResTime seconds, e.g. ResTime 600 gives a
        /// timer ten minutes ahead. If the slot already holds a timer for that pet, the new timer
        /// is returned but not stored, and the stored one keeps its end time.
        /// </summary>
        public PetRessurectionTimer AddTimer(NPCTemplate template)
        {
            if (template == null)
            {
                return null;
            }

            var serverTimeUTC = MyNetworkTime.Instance.GetTimeUTC();

            PetRessurectionTimer newTimer = new PetRessurectionTimer
            {
                EndTime = serverTimeUTC.AddSeconds(template.tame.ResTime),
                DinoName = template.name
            };

            PetRessurectionTimer timerWithSameDinoName = Timers.Timers[SaveController.CurrentSlot].Find(x => x.DinoName == newTimer.DinoName);
            if (timerWithSameDinoName == null)
            {
                Timers.Timers[SaveController.CurrentSlot].Add(newTimer);
            }

            return newTimer;
        }

        public void AddTimer(EventTamePetDie arg)
        {
            AddTimer(arg.Template);
        }

        /// <summary>
        /// Runs every second. Expired timers are collected first and removed after the loop, since
        /// removing from a List during foreach throws.
        /// </summary>
        private void CheckTimers()
        {
            if (SaveController.CurrentSlot < 0 || SaveController.CurrentSlot > 2)
            {
                return;
            }

            var timeNow = MyNetworkTime.Instance.GetTimeUTC();

            var toDelete = new List<PetRessurectionTimer>();
            foreach (var timer in Timers.Timers[SaveController.CurrentSlot])
            {
                if (timeNow > timer.EndTime)
                {
                    MyPlayer.instance.petCollection.Resurrect(ParseObjects.instance.npcs.GetTemplateByName(timer.DinoName));
                    toDelete.Add(timer);
                    
                }
            }

            foreach (var timer in toDelete)
            {
                Timers.Timers[SaveController.CurrentSlot].Remove(timer);
            }
        }

        /// <summary>
        /// Creates a timer when none exists, so the first query for a pet starts its countdown. The
        /// result can be slightly negative between expiry and the next tick.
        /// </summary>
        public TimeSpan LeftTime(NPCTemplate template)
        {
            var myTimer = Timers.Timers[SaveController.CurrentSlot].Find(x => x.DinoName == template.name);
            if (myTimer == null)
            {
                myTimer = AddTimer(template);                
            }

            var timeNow = MyNetworkTime.Instance.GetTimeUTC();
            return myTimer.EndTime - timeNow;
        }

        public void DeleteTimer(string timername)
        {
            var myTimer = Timers.Timers[SaveController.CurrentSlot].Find(x => x.DinoName == timername);
            if(myTimer != null)
            {
                Timers.Timers[SaveController.CurrentSlot].Remove(myTimer);
            }
        }

        public void Awake()
        {
            LoarTimers();
            // Timers must be loaded before the interval starts, since CheckTimers reads Timers on
            // every tick.
            _interval = Observable.Interval(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Subscribe(x => CheckTimers());
        }

        void OnEnable()
        {
            Events.instance.AddListener<EventTamePetDie>(AddTimer);
        }

        void OnDisable()
        {
            Events.instance.RemoveListener<EventTamePetDie>(AddTimer);
        }

        void OnDestroy()
        {
            _interval.Dispose();
        }

        private void Save()
        {
            ParseObjects.instance.TimerResPetCollection = Timers;
        }

        void OnApplicationPause(bool pause)
        {
            this.Save();
        }
        void OnApplicationQuit()
        {
            this.Save();
        }
    }
}
