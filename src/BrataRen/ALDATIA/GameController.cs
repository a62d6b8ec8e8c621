/*
 * Runs one match. Awake counts the game in the stored "game_index", builds the player world and
 * context, seeds stage statistics and sets tutorial triggers for the current level. Start builds
 * the Entitas feature of game systems, initializes it, spawns the input controller and raises
 * OnSystemsCreated. Each frame the tutorial controller ticks and the systems execute unless the
 * game status is PAUSED, while stage time keeps accruing even when paused. On destroy the player
 * is saved, the systems and pools are torn down, the world is dropped from the shared game data,
 * and menu music resumes.
 */
using System;
using System.Linq;
using Entitas;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services.Database;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

namespace BrataRen.ALDATIA
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Feature holding every game system. It is built in Start, executed in Update and torn
        /// down in OnDestroy.
        /// </summary>
        private Systems _systems;

        private float timeElapsedSinceHittingEnemy;

        /// <summary>
        /// Shared statically. A new controller is built in each Awake, and Update and OnDestroy
        /// null-check it.
        /// </summary>
        public static TutorialController tutorialController { get; private set; }


        /// <summary>
        /// Raised once at the end of Start, after the systems are initialized and the input
        /// controller exists. It is null-checked because it may have no subscribers.
        /// </summary>
        public static event Action OnSystemsCreated;

        private void Awake()
        {
            // Increments the persistent game counter, so the first match writes 1.
            // GameServices.Initialize reads this key and starts the A/B test request only while it
            // is still 0.
            GameServices.GetDB().SetInt("game_index", GameServices.GetDB().GetInt("game_index", 0) + 1, true);
            PlayerUtils.CreateWorld();

            GameData game = PlayerUtils.GetGame();

            // The health context and the commander health are both seeded from the wall's health.
            // Stage stats then record the starting total army damage.
            PlayerUtils.UpdateHealthContext(game.player.commander.wall.health);

            PlayerUtils.UpdateContext();

            StageUtils.SetCommanderHealth(game.player.commander.wall.health);
            StageUtils.SetInitialArmyDamage(PlayerUtils.GetTotalArmyDamage());
            AnalyticsUtils.SendStartEvent("newg");
            InitializeTutorials(game);

            GameServices.GetAudioService().SetMusic(Music.InGame);
            GameServices.GetAudioService().PlayMusic(1f, 1f);

            // Clears these triggers so they are not still set when this match begins.
            TutorialController.context.RemoveTrigger("chest_gained");
            TutorialController.context.RemoveTrigger("stage_failed");
            // Starting level 1 sets the player's XP back to 0.
            if (game.world.stage.level == 1)
            {
                PlayerUtils.SetXPTo(0, true);
            }

            if (game.world.stage.level == 2)
            {
                TutorialController.context.RemoveTrigger("first_stage_completed");
            }
        }

        private void InitializeTutorials(GameData game)
        {
            // Only tutorials whose type is "game" are handed to this controller.
            tutorialController =
                new TutorialController(game.player.tutorials.Where(t => t.type.Equals("game")).ToArray());
            tutorialController.isEnabled = true;

            if (game.world.stage.level == 1)
            {
                TutorialController.context.AddTrigger("first_stage_started");
            }

            // When the level equals the unlock stage of power-up 0, the ticket flag is raised if
            // "MeteorStrikeIntroduction2" is still incomplete. The power-up trigger is added
            // either way.
            if (game.world.stage.level == PowerUpFactory.Instance.GetPowerUpUnlockStage(0))
            {
                foreach (TutorialData t in game.player.tutorials)
                {
                    if (t.id.Equals("MeteorStrikeIntroduction2") && !t.isCompleted)
                    {
                        TutorialController.ticket = true;
                    }
                }

                TutorialController.context.AddTrigger("powerup1_tutorial_started");
            }

            // Power-up 1 gets the same treatment at its own unlock stage, checking
            // "LightningStrikeIntroduction2".
            if (game.world.stage.level == PowerUpFactory.Instance.GetPowerUpUnlockStage(1))
            {
                foreach (TutorialData t in game.player.tutorials)
                {
                    if (t.id.Equals("LightningStrikeIntroduction2") && !t.isCompleted)
                    {
                        TutorialController.ticket = true;
                    }
                }

                TutorialController.context.AddTrigger("powerup2_tutorial_started");
            }

            // The magic well thresholds are cumulative. Tier 3 adds both the drill and poison
            // triggers, and tier 5 or above adds all three.
            if (game.player.commander.magicWell.currentTier >= 1)
            {
                TutorialController.context.AddTrigger("drill_tutorial_started");
            }

            if (game.player.commander.magicWell.currentTier >= 3)
            {
                TutorialController.context.AddTrigger("poison_tutorial_started");
            }

            if (game.player.commander.magicWell.currentTier >= 5)
            {
                TutorialController.context.AddTrigger("blaster_tutorial_started");
            }
        }

        private void Start()
        {

            Pools pools = Pools.sharedInstance;
            _systems = new Feature("Systems");
            createSystems(pools);
            _systems.Initialize();
           

        // The input controller is created only after the systems are initialized. It is parented
        // to this object so it is destroyed along with the match.
        GameObject inputController = Instantiate(Main.GetInstance().inputController);
            inputController.transform.SetParent(transform);

            if (OnSystemsCreated != null)
            {
                OnSystemsCreated();
            }
        }

        private float duration = 0;

        private void Update()
        {
            if (tutorialController != null)
                tutorialController.Update(Time.deltaTime);
            // While paused, the systems skip execution, but the tutorials keep updating and stage
            // time still accumulates.
            if (Pools.sharedInstance.game.gameStatus.value != GameStatus.PAUSED)
            {
                _systems.Execute();
            }
           
            duration += Time.deltaTime;
            StageUtils.AddStageTimeElapsed(Time.deltaTime);
            DebugFunctionForTesting();
        }

        private void createSystems(Pools pools)
        {
            // Systems initialize and execute in the order they are added. For example, ForceSystem
            // runs before StageSystem and HealthSystem within one tick, so moving a system changes
            // which others see its changes in the same frame.
            _systems
                .Add(pools.game.CreateSystem(new InitializeGameSystem()))
                .Add(pools.game.CreateSystem(new EnemySystem()))
                .Add(pools.game.CreateSystem(new AddViewSystem()))
                .Add(pools.game.CreateSystem(new PositionSystem()))
                .Add(pools.game.CreateSystem(new EnemyVisualSystem()))
                .Add(pools.game.CreateSystem(new EnemyHealthBarColorSystem()))
                .Add(pools.game.CreateSystem(new GridSystem()))
                .Add(pools.game.CreateSystem(new EnemySpawnParticleSystem()))
                .Add(pools.game.CreateSystem(new HeroUnitSystem()))
                .Add(pools.game.CreateSystem(new UnitSystem()))
                .Add(pools.game.CreateSystem(new BallsTurnedSystem()))
                .Add(pools.game.CreateSystem(new AttackCheckSystem()))
                .Add(pools.game.CreateSystem(new ForceSystem()))
                .Add(pools.game.CreateSystem(new BringDownBallsSystem()))
                .Add(pools.game.CreateSystem(new StageSystem()))
                .Add(pools.game.CreateSystem(new HealthSystem()))
                .Add(pools.game.CreateSystem(new LastHitSystem()))
                .Add(pools.game.CreateSystem(new LastEnemySystem()))
                .Add(pools.game.CreateSystem(new HealthIndicatorSystem()))
                .Add(pools.game.CreateSystem(new HighlightPowerUpSystem()))
                .Add(pools.game.CreateSystem(new FallSystem()))
                .Add(pools.game.CreateSystem(new ChestSystem()))
                .Add(pools.game.CreateSystem(new CheckFallSystem()))
                .Add(pools.game.CreateSystem(new PoisonHeroSystem()))
                .Add(pools.game.CreateSystem(new NinjaDamageSystem()))
                .Add(pools.game.CreateSystem(new JuggernautDamageSystem()))
                .Add(pools.game.CreateSystem(new StormcallerHeroSystem()))
                .Add(pools.game.CreateSystem(new LightningStrikePowerUpSystem()))
                .Add(pools.game.CreateSystem(new MeteorStrikePowerUpSystem()))
                .Add(pools.game.CreateSystem(new AutomaticEndAttackSystem()))
                .Add(pools.game.CreateSystem(new AutomaticFastForwardSystem()))
                .Add(pools.game.CreateSystem(new TutorialSystem()));
        }

        /// <summary>
        /// Saves the player before the pools are cleared, then resets both contexts so the next
        /// match starts with no entities left over; the ui pool keeps its group, on which the
        /// generic popup listens between matches too.
        /// </summary>
        private void OnDestroy()
        {
            if (tutorialController != null)
            {
                tutorialController.Disable();
            }

            PlayerUtils.Save(PlayerUtils.GetGame().player);
            // TearDown runs while entities still exist. The game pool's groups, component pools
            // and entities are cleared only after the systems stop.
            _systems.TearDown();
            _systems.ClearReactiveSystems();
            Pools.sharedInstance.game.ClearGroups();
            Pools.sharedInstance.game.ClearComponentPools();
            Pools.sharedInstance.game.Reset();
            Pools.sharedInstance.ui.ClearComponentPools();
            Pools.sharedInstance.ui.Reset();

            // Only the world is dropped from the shared game data, and the player stays. The next
            // Awake calls PlayerUtils.CreateWorld again.
            GameData game = (GameData) BrataRen.Framework.Context.Context.GetInstance().GetData("game_context", "game_data");
            game.world = null;
            GameServices.GetAudioService().SetMusic(Music.Menu);
            GameServices.GetAudioService().PlayMusic(1f, 1f);
        }

        /// <summary>
        /// Saving on pause as well as in OnDestroy stores progress when the app goes to the
        /// background. Nothing is done on resume.
        /// </summary>
        private void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                PlayerUtils.Save(PlayerUtils.GetGame().player);
            }
        }

        private void DebugFunctionForTesting()
        {
        }
    }
}
