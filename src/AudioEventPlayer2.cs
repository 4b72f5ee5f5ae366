/*
 * Plays a lane-specific under-attack voice cue when a FusionTower on the local team takes damage,
 * but only after more than ten seconds since that cue last played. The injected event bus, team
 * registry and command builder must be set before framework initialization. Initialization seeds
 * the per-cue timestamps and subscribes to tower damage, and framework destruction unsubscribes.
 * Each damage callback maps the target id to a cue, then PlayThrottled decides whether to build
 * and run an AudioCommand.
 */
using Svelto.Context;
using Svelto.DataStructures;
using UnityEngine;

    internal sealed class AudioEventPlayer2 : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
    {
        /// <summary>
        /// Last play time per cue, in Time.time seconds. PlayThrottled reads it with the indexer,
        /// so every cue it can receive needs a key here first.
        /// </summary>
        System.Collections.Generic.Dictionary<AudioFabricGameEvents, float> lastPlayTimes = new System.Collections.Generic.Dictionary<AudioFabricGameEvents, float>();
        CubeDamageEvents eventBus;

		[Svelto.IoC.Inject]
		public CubeDamageEvents EventBus {
			private get { return eventBus; }
			set { eventBus = value; }
		}

        ITargetRegistry teamService;
		[Svelto.IoC.Inject]
		public ITargetRegistry TeamService {
			private get { return teamService; }
			set { teamService = value; }
		}

        CommandBuilder commandFactory;
        [Svelto.IoC.Inject]
        public CommandBuilder CommandFactory {
            private get { return commandFactory; }
            set { commandFactory = value; }
        }

        public AudioEventPlayer2() { }

        void IWaitForFrameworkInitialization.OnFrameworkInitialized()
        {
            // Seeding with 0 means a cue's first play needs Time.time above 10, since the gap test
            // is strictly greater than 10.
            for (int lane = 0; lane < 3; lane++)
                lastPlayTimes[GetUnderAttackEvent(lane)] = 0f;
            EventBus.AddTowerDamagedListener(OnTowerDamaged);
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed() { EventBus.RemoveTowerDamagedListener(OnTowerDamaged); }

        void OnTowerDamaged(int shooterId, int targetId, FasterList<InventoryItem> items)
        {
            if (TeamService.IsOnLocalTeam(TargetType.FusionTower, targetId))
            {
                // The target id itself is used as the lane index. A value matching no LaneKind
                // case falls back to the top-lane cue.
                AudioFabricGameEvents audioEvent = GetUnderAttackEvent(targetId);
                PlayThrottled(audioEvent);
            }
        }

        AudioFabricGameEvents GetUnderAttackEvent(int lane)
        {
            AudioFabricGameEvents audioEvent = AudioFabricGameEvents.TFTUnderAttackVO;
            switch ((LaneKind)lane)
            {
                case LaneKind.top:
                    audioEvent = AudioFabricGameEvents.TFTUnderAttackVO;
                    break;
                case LaneKind.mid:
                    audioEvent = AudioFabricGameEvents.MFTUnderAttackVO;
                    break;
                case LaneKind.bot:
                    audioEvent = AudioFabricGameEvents.BFTUnderAttackVO;
                    break;
            }

            return audioEvent;
        }

        void PlayThrottled(AudioFabricGameEvents audioEvent)
        {
            // Example: last play at 100 s; damage at 108 s gives 8, so the cue is skipped and the
            // stamp stays 100. Damage at 110.5 s gives 10.5, so the cue plays and the stamp
            // becomes 110.5.
            float elapsed = Time.time - lastPlayTimes[audioEvent];
            if (elapsed > 10f)
            {
                lastPlayTimes[audioEvent] = Time.time;
                CommandFactory.Build<AudioCommand>().Inject(AudioFabricEvent.StringEvents[(int)audioEvent]).Execute();
            }
        }
    }
