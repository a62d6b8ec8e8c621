/*
 * Runs one chest countdown at a time. When the player has chests, it starts or resumes a timer
 * whose state is saved as JSON under one database key, ticks it down once per unscaled second, and
 * pushes the remaining time and unlock cost to the UI. CheckChestState is the entry point: it
 * either restores the saved activation time or starts a new one. ChestServiceState then saves the
 * state, refreshes the UI and restarts the timer. When time runs out the chest becomes ready to
 * unlock, and OpenChest deletes the saved state so the next check starts a fresh countdown.
 */
using System;
using System.Collections;
using BrataRen.Framework;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class ChestService : IProvider
    {
        Coroutine _timeCoroutine;
        Action _showCallback = null;
        
        const string CHEST_STATE_KEY = "cheststate";

        ChestStatus status;
        int chestUnlockCost;
        public ChestState chestState;

        public int ChestUnlockCost {
            get {
                return chestUnlockCost;
            }
        }

        /// <summary>
        /// Installs a state and starts its countdown. Killing the old coroutine first keeps a
        /// single timer running even when this is called repeatedly.
        /// </summary>
        void ChestServiceState(ChestState state)
        {
            chestState = state;
            PersistChestState(chestState);
            UiUtils.UpdateTimeContainerContext(true);
            UiUtils.UpdateRemainingTimeContext((int)chestState.remainingTime);
            // Cost scales with the share of time left and is rounded up: half of CHEST_DURATION
            // remaining with a CHEST_COST of 15 gives 7.5, shown as 8.
            chestUnlockCost = Mathf.CeilToInt(chestState.remainingTime / Constants.CHEST_DURATION * Constants.CHEST_COST);
            UiUtils.UpdateChestUnlockCostContext(chestUnlockCost);
            Debug.Log(chestState.remainingTime);
            if( !status.Equals(ChestStatus.UNLOCKING) )
            {
                status = ChestStatus.UNLOCKING;
            }
            KillCoroutine();
            StartTimeTracking();

        }

        /// <summary>
        /// The saved state is kept here and removed only in OpenChest. A restart before opening
        /// therefore finds a past activation time and goes straight to ready.
        /// </summary>
        void ExpireChestCountdown()
        {
            UnlockChest();
            KillCoroutine();
            chestState = null;
        }

        public void UnlockChest()
        {
            status = ChestStatus.READY_TO_UNLOCK;
            UiUtils.UpdateReadyToOpenContainerContext(true);
            Debug.Log("Chest Status: " + status + " Chest Ready");
        }

        public void OpenChest()
        {
            status = ChestStatus.UNLOCKED;
            DeletePersistChestState();
            UiUtils.UpdateChestCountContext();
			Debug.Log("Chest unlocked");
            KillCoroutine();
        }

        void NoConnection()
        {
            Debug.Log("Chest Status: " + status + " No Internet Connection");
        }

        void StartTimeTracking()
        {
            Debug.Log("Chest Status: " + status + " Timer is starting");
            _timeCoroutine = SceneAttachment.AttachCoroutine(UnscaledUpdateLoop(() => {
                if (chestState != null)
                {
                    if (chestState.isExpired == true)
                    {
                        ExpireChestCountdown();
                    }
                    else
                    {
                        UiUtils.UpdateRemainingTimeContext((int)chestState.remainingTime);
                        chestUnlockCost = Mathf.CeilToInt(chestState.remainingTime / Constants.CHEST_DURATION * Constants.CHEST_COST);
                        UiUtils.UpdateChestUnlockCostContext(chestUnlockCost);
                    }
                }
                else
                {
                    KillCoroutine();
                }
            }, 1));            
        }

        /// <summary>
        /// Adds unscaled frame time, so changing Time.timeScale does not slow or pause the
        /// countdown. Once more than everySecond has built up, it takes one second off
        /// remainingTime before calling update, so update sees the new value.
        /// </summary>
        IEnumerator UnscaledUpdateLoop(Action update, int everySecond)
        {
            var timeElapsed = 0f;

            while (true)
            {
                if (timeElapsed > everySecond)
                {
                    chestState.remainingTime--;
                    // Subtracting instead of resetting carries the leftover fraction into the next
                    // tick, so ticks do not drift.
                    timeElapsed -= everySecond;
                    update();
                }

                timeElapsed += Time.unscaledDeltaTime;
                yield return null;
            }
        }

        void PersistChestState(ChestState chest)
        {
			Debug.Log("chest state saved");
            var chestStateJson = Json.Serialize(chest);
            GameServices.GetDB().SetString(CHEST_STATE_KEY, chestStateJson);
        }

        ChestState LoadChestState()
        {
            if( !GameServices.GetDB().HasKey(CHEST_STATE_KEY) )
            {
				return null;
            }
            
            var chestStateJson = GameServices.GetDB().GetString(CHEST_STATE_KEY);
            return Json.Deserialize<ChestState>(chestStateJson);
        }

        void DeletePersistChestState()
        {
            GameServices.GetDB().Remove(CHEST_STATE_KEY);
        }

        public void CheckChestState()
        {
            // NO_CONNECTION is only a starting value. Every branch below replaces it, and it is
            // reported only if it survives.
            status = ChestStatus.NO_CONNECTION;

            int chestToUnlock = PlayerUtils.GetChests().Count;

            if(chestToUnlock == 0)
            {
                status = ChestStatus.NO_CHEST_TO_UNLOCK;
                UiUtils.UpdateNoChestContainerContext(true);
            }
            else if(chestToUnlock > 0)                
            {
                chestState = LoadChestState();
                Debug.Log("cheststate: " + chestState);
                {	
                    if(chestState == null)
                    {
                        status = ChestStatus.UNLOCKING;
                        ChestServiceState(new ChestState(DateTime.UtcNow, new TimeSpan(0, 0, Constants.CHEST_DURATION)));
                        Debug.Log("unlocking a new chest");
                    }
                    else
                    {
                        // The end time is rebuilt from the saved activation time, not the saved
                        // seconds, because the per-second ticks are never saved. With a
                        // 3600-second duration and activation 1000 seconds ago, 2600 seconds
                        // remain.
                        TimeSpan timeDifferenceFromNow = (chestState.activationTime.Add(new TimeSpan(0, 0, Constants.CHEST_DURATION))) - DateTime.UtcNow;
                        var duration = timeDifferenceFromNow.TotalSeconds;

                        if (duration <= 0)
                        {
                            UnlockChest();
                        }
                        else
                        {
                            // Keeps the original activation time so a later restore measures from
                            // the same start. The cast drops fractional seconds.
                            ChestServiceState(new ChestState(chestState.activationTime, new TimeSpan(0, 0, (int)duration)));
                            Debug.Log("Chest Status: " + status + " Chest is active continue with same chest");
                        }
                    }
                }                
            }

            if(status.Equals(ChestStatus.NO_CONNECTION))
            {
                //there is no connection atm
                NoConnection();
            }
        }

        public void KillCoroutine()
        {
            if (_timeCoroutine != null)
            {
				SceneAttachment.KillCoroutine(_timeCoroutine);
				_timeCoroutine = null;
            }
        }

		//Exposed methods
		public ChestStatus GetChestStatus()
		{
			return status;
		}

        #region IProvider methods
        public void Awake() {}

        public void Destroy() {}

        public void Start() {}
        #endregion
    }
}
