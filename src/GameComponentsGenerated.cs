// Generated-style component members of the Game pool (what the Entitas code generator would emit), only those the scripts use.
namespace Entitas {
    public partial class Entity {
        /// <summary>
        /// Reads the component stored under the BacksideHeroUnit id and casts it. The getter does
        /// no presence test of its own, so callers should know the entity carries this component
        /// before reading it.
        /// </summary>
        public BrataRen.ALDATIA.BacksideHeroUnit backsideHeroUnit { get { return (BrataRen.ALDATIA.BacksideHeroUnit)GetComponent(GameComponentIds.BacksideHeroUnit); } }

        /// <summary>
        /// Only tests presence. Callers use it to guard Add and read calls, because
        /// AddBringDownBalls always attaches a new component rather than updating one.
        /// </summary>
        public bool hasBringDownBalls { get { return HasComponent(GameComponentIds.BringDownBalls); } }

        /// <summary>
        /// Builds a new component for every call and attaches it with AddComponent, which adds
        /// rather than replaces. An entity that already holds BringDownBalls needs a different
        /// path. The method returns the entity, so calls can be chained.
        /// </summary>
        public Entity AddBringDownBalls(BrataRen.ALDATIA.IntVector2 newValue) {
            var component = new BrataRen.ALDATIA.BringDownBallsComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.BringDownBalls, component);
        }

        /// <summary>
        /// Flag component that carries no data: its presence alone is the value. Reading it is a
        /// HasComponent test, and writing adds or removes an empty ChestComponent.
        /// </summary>
        public bool carriesChest {
            get { return HasComponent(GameComponentIds.Chest); }
            set {
                // Setting the flag to its current state does nothing. So AddComponent only runs
                // when the component is absent, and RemoveComponent only when it is present. For
                // example, setting carriesChest to true twice adds one component.
                if (value != carriesChest) {
                    if (value) {
                        AddComponent(GameComponentIds.Chest, new BrataRen.ALDATIA.ChestComponent());
                    } else {
                        RemoveComponent(GameComponentIds.Chest);
                    }
                }
            }
        }

        /// <summary>
        /// Chainable form of the carriesChest setter. For example,
        /// e.CarriesChest(true).IsDead(false) sets both flags and still yields e.
        /// </summary>
        public Entity CarriesChest(bool value) {
            carriesChest = value;
            return this;
        }

        /// <summary>
        /// Has no matching property and repeats the same guarded add-or-remove logic inline against
        /// the ChestDropped id. It returns the entity for chaining. Pool.isChestDropped finds
        /// entities flagged here through the ChestDropped group.
        /// </summary>
        public Entity IsChestDropped(bool value) {
            // Compares the wanted state with current presence, so true on a flagged entity and
            // false on an unflagged one both leave it untouched.
            if (value != HasComponent(GameComponentIds.ChestDropped)) {
                if (value) {
                    AddComponent(GameComponentIds.ChestDropped, new BrataRen.ALDATIA.ChestDroppedComponent());
                } else {
                    RemoveComponent(GameComponentIds.ChestDropped);
                }
            }

            return this;
        }

        /// <summary>
        /// Same empty-flag pattern as carriesChest. Pool.isCommander and commanderEntity find the
        /// entity that carries it through the Commander group, so at most one entity is expected to
        /// hold it.
        /// </summary>
        public bool isCommander {
            get { return HasComponent(GameComponentIds.Commander); }
            set {
                if (value != isCommander) {
                    if (value) {
                        AddComponent(GameComponentIds.Commander, new BrataRen.ALDATIA.CommanderComponent());
                    } else {
                        RemoveComponent(GameComponentIds.Commander);
                    }
                }
            }
        }

        /// <summary>
        /// Chainable wrapper over the isCommander setter. It returns this whatever the earlier
        /// state was.
        /// </summary>
        public Entity IsCommander(bool value) {
            isCommander = value;
            return this;
        }

        /// <summary>
        /// Casts whatever is stored under the Damage id. Pair it with hasDamage, since this getter
        /// does not check for absence.
        /// </summary>
        public BrataRen.ALDATIA.DamageComponent damage { get { return (BrataRen.ALDATIA.DamageComponent)GetComponent(GameComponentIds.Damage); } }

        public bool hasDamage { get { return HasComponent(GameComponentIds.Damage); } }

        /// <summary>
        /// Wraps an int into a new DamageComponent. Because it adds rather than replaces, calling
        /// it on an entity that already has Damage is not an update.
        /// </summary>
        public Entity AddDamage(int newValue) {
            var component = new BrataRen.ALDATIA.DamageComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.Damage, component);
        }

        /// <summary>
        /// Presence of the empty DeadComponent marks the entity dead. The guarded setter makes
        /// repeated writes of the same value no-ops.
        /// </summary>
        public bool isDead {
            get { return HasComponent(GameComponentIds.Dead); }
            set {
                if (value != isDead) {
                    if (value) {
                        AddComponent(GameComponentIds.Dead, new BrataRen.ALDATIA.DeadComponent());
                    } else {
                        RemoveComponent(GameComponentIds.Dead);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same entity after setting isDead, for chained setup.
        /// </summary>
        public Entity IsDead(bool value) {
            isDead = value;
            return this;
        }

        /// <summary>
        /// Reads the EnemyComponent, whose data field holds the EnemyData given to AddEnemy.
        /// </summary>
        public BrataRen.ALDATIA.EnemyComponent enemy { get { return (BrataRen.ALDATIA.EnemyComponent)GetComponent(GameComponentIds.Enemy); } }

        public bool hasEnemy { get { return HasComponent(GameComponentIds.Enemy); } }

        /// <summary>
        /// Stores newData in the component by plain assignment. If EnemyData is a class, the
        /// component and the caller share one object.
        /// </summary>
        public Entity AddEnemy(BrataRen.ALDATIA.EnemyData newData) {
            var component = new BrataRen.ALDATIA.EnemyComponent();
            component.data = newData;
            return AddComponent(GameComponentIds.Enemy, component);
        }

        /// <summary>
        /// The getter does no presence test of its own, so it assumes AddEnemyHealthBarColor has
        /// run on this entity.
        /// </summary>
        public BrataRen.ALDATIA.EnemyHealthBarColorComponent enemyHealthBarColor { get { return (BrataRen.ALDATIA.EnemyHealthBarColorComponent)GetComponent(GameComponentIds.EnemyHealthBarColor); } }

        /// <summary>
        /// UnityEngine.Color is a struct, so the component keeps its own copy of the colour passed
        /// in.
        /// </summary>
        public Entity AddEnemyHealthBarColor(UnityEngine.Color newValue) {
            var component = new BrataRen.ALDATIA.EnemyHealthBarColorComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.EnemyHealthBarColor, component);
        }

        public BrataRen.ALDATIA.EnemyVisualComponent enemyVisual { get { return (BrataRen.ALDATIA.EnemyVisualComponent)GetComponent(GameComponentIds.EnemyVisual); } }

        /// <summary>
        /// Stores two strings, key and type, side by side in one EnemyVisualComponent. Both go in
        /// unchanged, with no validation.
        /// </summary>
        public Entity AddEnemyVisual(string newKey, string newType) {
            var component = new BrataRen.ALDATIA.EnemyVisualComponent();
            component.key = newKey;
            component.type = newType;
            return AddComponent(GameComponentIds.EnemyVisual, component);
        }

        public BrataRen.ALDATIA.ForceComponent force { get { return (BrataRen.ALDATIA.ForceComponent)GetComponent(GameComponentIds.Force); } }

        /// <summary>
        /// Direction and strength are stored separately, and the direction is not normalised here.
        /// For example, strength 2 with direction (0,3,0) is kept exactly as given.
        /// </summary>
        public Entity AddForce(float newStrength, UnityEngine.Vector3 newDirection) {
            var component = new BrataRen.ALDATIA.ForceComponent();
            component.strength = newStrength;
            component.direction = newDirection;
            return AddComponent(GameComponentIds.Force, component);
        }

        /// <summary>
        /// The only removal offered for Force in this set. Together with AddForce it lets a force
        /// be attached for a while and then taken off.
        /// </summary>
        public Entity RemoveForce() {
            return RemoveComponent(GameComponentIds.Force);
        }

        public BrataRen.ALDATIA.FrontlineHeroUnit frontlineHeroUnit { get { return (BrataRen.ALDATIA.FrontlineHeroUnit)GetComponent(GameComponentIds.FrontlineHeroUnit); } }

        /// <summary>
        /// Attaches GameData to this entity. Pool.gameData later reads it through the GameData
        /// group, so that getter only works after some entity has been given this component.
        /// </summary>
        public Entity AddGameData(UnityEngine.Vector3 newAttackDirection) {
            var component = new BrataRen.ALDATIA.GameDataComponent();
            component.attackDirection = newAttackDirection;
            return AddComponent(GameComponentIds.GameData, component);
        }

        /// <summary>
        /// Entity-level read of the status. Pool.gameStatus reads the same component from whichever
        /// single entity holds it.
        /// </summary>
        public BrataRen.ALDATIA.GameStatusComponent gameStatus { get { return (BrataRen.ALDATIA.GameStatusComponent)GetComponent(GameComponentIds.GameStatus); } }

        public bool hasGameStatus { get { return HasComponent(GameComponentIds.GameStatus); } }

        /// <summary>
        /// Adds GameStatus for the first time. Later changes should go through ReplaceGameStatus.
        /// </summary>
        public Entity AddGameStatus(BrataRen.ALDATIA.GameStatus newValue) {
            var component = new BrataRen.ALDATIA.GameStatusComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.GameStatus, component);
        }

        /// <summary>
        /// Swaps in a freshly built component instead of mutating the old one. For example, an
        /// entity holding status A that gets ReplaceGameStatus(B) ends up with a new component of
        /// value B, while any kept reference to the old one still reads A.
        /// </summary>
        public Entity ReplaceGameStatus(BrataRen.ALDATIA.GameStatus newValue) {
            var component = new BrataRen.ALDATIA.GameStatusComponent();
            component.value = newValue;
            return ReplaceComponent(GameComponentIds.GameStatus, component);
        }

        /// <summary>
        /// The nodes array is stored by reference. Later writes to the caller's Entity[,] are seen
        /// through this component, and the size is taken as given rather than read from the array.
        /// </summary>
        public Entity AddGrid(BrataRen.ALDATIA.Size newSize, Entity[,] newNodes) {
            var component = new BrataRen.ALDATIA.GridComponent();
            component.size = newSize;
            component.nodes = newNodes;
            return AddComponent(GameComponentIds.Grid, component);
        }

        /// <summary>
        /// Reads health along with its pending damage list. The getter assumes the component is
        /// present; check hasHealth first.
        /// </summary>
        public BrataRen.ALDATIA.HealthComponent health { get { return (BrataRen.ALDATIA.HealthComponent)GetComponent(GameComponentIds.Health); } }

        public bool hasHealth { get { return HasComponent(GameComponentIds.Health); } }

        /// <summary>
        /// The pendingDamages list is stored by reference, not copied. Anything the caller or other
        /// code adds to that list later becomes part of this entity's pending damage.
        /// </summary>
        public Entity AddHealth(int newValue, System.Collections.Generic.List<BrataRen.ALDATIA.Damage> newPendingDamages) {
            var component = new BrataRen.ALDATIA.HealthComponent();
            component.value = newValue;
            component.pendingDamages = newPendingDamages;
            return AddComponent(GameComponentIds.Health, component);
        }

        /// <summary>
        /// Returns the HeroUnitComponent whose data field was set by AddHeroUnit.
        /// </summary>
        public BrataRen.ALDATIA.HeroUnitComponent heroUnit { get { return (BrataRen.ALDATIA.HeroUnitComponent)GetComponent(GameComponentIds.HeroUnit); } }

        public Entity AddHeroUnit(BrataRen.ALDATIA.HeroUnitData newData) {
            var component = new BrataRen.ALDATIA.HeroUnitComponent();
            component.data = newData;
            return AddComponent(GameComponentIds.HeroUnit, component);
        }

        /// <summary>
        /// Read after hasHitWave confirms the component, since the getter itself does not check.
        /// </summary>
        public BrataRen.ALDATIA.HitWaveComponent hitWave { get { return (BrataRen.ALDATIA.HitWaveComponent)GetComponent(GameComponentIds.HitWave); } }

        public bool hasHitWave { get { return HasComponent(GameComponentIds.HitWave); } }

        /// <summary>
        /// Adds the first HitWave value. ReplaceHitWave below is the way to change it afterwards.
        /// </summary>
        public Entity AddHitWave(int newValue) {
            var component = new BrataRen.ALDATIA.HitWaveComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.HitWave, component);
        }

        /// <summary>
        /// Builds a new HitWaveComponent for every update, so the previous component instance is
        /// left unchanged. Here ReplaceComponent covers both first set and update.
        /// </summary>
        public Entity ReplaceHitWave(int newValue) {
            var component = new BrataRen.ALDATIA.HitWaveComponent();
            component.value = newValue;
            return ReplaceComponent(GameComponentIds.HitWave, component);
        }

        /// <summary>
        /// Entity-level presence test. Pool.hasJuggernautRemainingDamage instead asks whether any
        /// entity in the pool carries the component.
        /// </summary>
        public bool hasJuggernautRemainingDamage { get { return HasComponent(GameComponentIds.JuggernautRemainingDamage); } }

        /// <summary>
        /// Sets or updates the value on this specific entity. The Pool method of the same name
        /// finds or creates the single holder instead.
        /// </summary>
        public Entity ReplaceJuggernautRemainingDamage(int newValue) {
            var component = new BrataRen.ALDATIA.JuggernautRemainingDamageComponent();
            component.value = newValue;
            return ReplaceComponent(GameComponentIds.JuggernautRemainingDamage, component);
        }

        /// <summary>
        /// Takes the component off this entity only. It does not destroy the entity, unlike
        /// Pool-level flag setters set to false.
        /// </summary>
        public Entity RemoveJuggernautRemainingDamage() {
            return RemoveComponent(GameComponentIds.JuggernautRemainingDamage);
        }

        /// <summary>
        /// Empty marker: touched means the JuggernautTouched component is present, and the guard
        /// skips redundant add or remove calls.
        /// </summary>
        public bool isJuggernautTouched {
            get { return HasComponent(GameComponentIds.JuggernautTouched); }
            set {
                if (value != isJuggernautTouched) {
                    if (value) {
                        AddComponent(GameComponentIds.JuggernautTouched, new BrataRen.ALDATIA.JuggernautTouchedComponent());
                    } else {
                        RemoveComponent(GameComponentIds.JuggernautTouched);
                    }
                }
            }
        }

        /// <summary>
        /// Chainable form of the isJuggernautTouched setter.
        /// </summary>
        public Entity IsJuggernautTouched(bool value) {
            isJuggernautTouched = value;
            return this;
        }

        /// <summary>
        /// Records a time float in a new LastHitComponent. Pool.lastHit reads it back from the
        /// single entity in the LastHit group.
        /// </summary>
        public Entity AddLastHit(float newTime) {
            var component = new BrataRen.ALDATIA.LastHitComponent();
            component.time = newTime;
            return AddComponent(GameComponentIds.LastHit, component);
        }

        /// <summary>
        /// Empty-flag property with the same no-op-on-same-value guard as the other flags.
        /// </summary>
        public bool isLastUnit {
            get { return HasComponent(GameComponentIds.LastUnit); }
            set {
                if (value != isLastUnit) {
                    if (value) {
                        AddComponent(GameComponentIds.LastUnit, new BrataRen.ALDATIA.LastUnitComponent());
                    } else {
                        RemoveComponent(GameComponentIds.LastUnit);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the entity after updating isLastUnit, for chained calls.
        /// </summary>
        public Entity IsLastUnit(bool value) {
            isLastUnit = value;
            return this;
        }

        /// <summary>
        /// Like IsChestDropped, it has no property partner and performs the guarded add-or-remove
        /// inline before returning the entity.
        /// </summary>
        public Entity IsLastUnitSpawned(bool value) {
            if (value != HasComponent(GameComponentIds.LastUnitSpawned)) {
                if (value) {
                    AddComponent(GameComponentIds.LastUnitSpawned, new BrataRen.ALDATIA.LastUnitSpawnedComponent());
                } else {
                    RemoveComponent(GameComponentIds.LastUnitSpawned);
                }
            }

            return this;
        }

        /// <summary>
        /// Guarded toggle for the LightningStrikePowerUp marker. Passing the current state leaves
        /// the entity untouched.
        /// </summary>
        public Entity IsLightningStrikePowerUp(bool value) {
            if (value != HasComponent(GameComponentIds.LightningStrikePowerUp)) {
                if (value) {
                    AddComponent(GameComponentIds.LightningStrikePowerUp, new BrataRen.ALDATIA.LightningStrikePowerUpComponent());
                } else {
                    RemoveComponent(GameComponentIds.LightningStrikePowerUp);
                }
            }

            return this;
        }

        /// <summary>
        /// Same guarded toggle for the MeteorStrikePowerUp marker. It returns the entity so it can
        /// be chained with other flag calls.
        /// </summary>
        public Entity IsMeteorStrikePowerUp(bool value) {
            if (value != HasComponent(GameComponentIds.MeteorStrikePowerUp)) {
                if (value) {
                    AddComponent(GameComponentIds.MeteorStrikePowerUp, new BrataRen.ALDATIA.MeteorStrikePowerUpComponent());
                } else {
                    RemoveComponent(GameComponentIds.MeteorStrikePowerUp);
                }
            }

            return this;
        }

        /// <summary>
        /// Cast read of NinjaDamage. Use hasNinjaDamage first, since the getter has no presence
        /// test.
        /// </summary>
        public BrataRen.ALDATIA.NinjaDamageComponent ninjaDamage { get { return (BrataRen.ALDATIA.NinjaDamageComponent)GetComponent(GameComponentIds.NinjaDamage); } }

        public bool hasNinjaDamage { get { return HasComponent(GameComponentIds.NinjaDamage); } }

        /// <summary>
        /// Adds rather than replaces, so to change an existing value it is paired with
        /// RemoveNinjaDamage.
        /// </summary>
        public Entity AddNinjaDamage(int newValue) {
            var component = new BrataRen.ALDATIA.NinjaDamageComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.NinjaDamage, component);
        }

        public Entity RemoveNinjaDamage() {
            return RemoveComponent(GameComponentIds.NinjaDamage);
        }

        /// <summary>
        /// Tests this entity only. Pool.hasNinjaHero tests the whole pool.
        /// </summary>
        public bool hasNinjaHero { get { return HasComponent(GameComponentIds.NinjaHero); } }

        /// <summary>
        /// Writes hitCount into a new component on this entity, whether or not one was there
        /// before.
        /// </summary>
        public Entity ReplaceNinjaHero(int newHitCount) {
            var component = new BrataRen.ALDATIA.NinjaHeroComponent();
            component.hitCount = newHitCount;
            return ReplaceComponent(GameComponentIds.NinjaHero, component);
        }

        public Entity RemoveNinjaHero() {
            return RemoveComponent(GameComponentIds.NinjaHero);
        }

        public BrataRen.ALDATIA.NodeComponent node { get { return (BrataRen.ALDATIA.NodeComponent)GetComponent(GameComponentIds.Node); } }

        public bool hasNode { get { return HasComponent(GameComponentIds.Node); } }

        /// <summary>
        /// Both the origin and the indices array are stored as given. The array is shared with the
        /// caller rather than copied.
        /// </summary>
        public Entity AddNode(BrataRen.ALDATIA.Index newOrigin, BrataRen.ALDATIA.Index[] newIndices) {
            var component = new BrataRen.ALDATIA.NodeComponent();
            component.origin = newOrigin;
            component.indices = newIndices;
            return AddComponent(GameComponentIds.Node, component);
        }

        /// <summary>
        /// Reads the PoisonHeroComponent, whose damage lives in a field named Damage rather than
        /// value.
        /// </summary>
        public BrataRen.ALDATIA.PoisonHeroComponent poisonHero { get { return (BrataRen.ALDATIA.PoisonHeroComponent)GetComponent(GameComponentIds.PoisonHero); } }

        public bool hasPoisonHero { get { return HasComponent(GameComponentIds.PoisonHero); } }

        /// <summary>
        /// Adds the poison component with its damage amount. RemovePoisonHero below takes it off
        /// again.
        /// </summary>
        public Entity AddPoisonHero(int newDamage) {
            var component = new BrataRen.ALDATIA.PoisonHeroComponent();
            component.Damage = newDamage;
            return AddComponent(GameComponentIds.PoisonHero, component);
        }

        public Entity RemovePoisonHero() {
            return RemoveComponent(GameComponentIds.PoisonHero);
        }

        /// <summary>
        /// Cast read of the stored Vector3 position. Nothing here checks for presence first.
        /// </summary>
        public BrataRen.ALDATIA.PositionComponent position { get { return (BrataRen.ALDATIA.PositionComponent)GetComponent(GameComponentIds.Position); } }

        /// <summary>
        /// Vector3 is a struct, so the component holds its own copy of the position.
        /// </summary>
        public Entity AddPosition(UnityEngine.Vector3 newValue) {
            var component = new BrataRen.ALDATIA.PositionComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.Position, component);
        }

        public BrataRen.ALDATIA.PrefabComponent prefab { get { return (BrataRen.ALDATIA.PrefabComponent)GetComponent(GameComponentIds.Prefab); } }

        /// <summary>
        /// Stores only the prefab name string; nothing is loaded or checked here.
        /// </summary>
        public Entity AddPrefab(string newName) {
            var component = new BrataRen.ALDATIA.PrefabComponent();
            component.name = newName;
            return AddComponent(GameComponentIds.Prefab, component);
        }

        /// <summary>
        /// Property-only flag with no chainable method in this set; set it directly, e.g.
        /// e.isRanged = true.
        /// </summary>
        public bool isRanged {
            get { return HasComponent(GameComponentIds.Ranged); }
            set {
                if (value != isRanged) {
                    if (value) {
                        AddComponent(GameComponentIds.Ranged, new BrataRen.ALDATIA.RangedComponent());
                    } else {
                        RemoveComponent(GameComponentIds.Ranged);
                    }
                }
            }
        }

        public BrataRen.ALDATIA.ScaleComponent scale { get { return (BrataRen.ALDATIA.ScaleComponent)GetComponent(GameComponentIds.Scale); } }

        public bool hasScale { get { return HasComponent(GameComponentIds.Scale); } }

        /// <summary>
        /// Stores the scale vector as given. Neither its components nor its sign are checked.
        /// </summary>
        public Entity AddScale(UnityEngine.Vector3 newValue) {
            var component = new BrataRen.ALDATIA.ScaleComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.Scale, component);
        }

        /// <summary>
        /// Writes to a field named score rather than value, unlike most components here.
        /// </summary>
        public Entity AddScore(int newScore) {
            var component = new BrataRen.ALDATIA.ScoreComponent();
            component.score = newScore;
            return AddComponent(GameComponentIds.Score, component);
        }

        /// <summary>
        /// Property-only flag like isRanged. Repeated writes of the same value change nothing.
        /// </summary>
        public bool isShield {
            get { return HasComponent(GameComponentIds.Shield); }
            set {
                if (value != isShield) {
                    if (value) {
                        AddComponent(GameComponentIds.Shield, new BrataRen.ALDATIA.ShieldComponent());
                    } else {
                        RemoveComponent(GameComponentIds.Shield);
                    }
                }
            }
        }

        /// <summary>
        /// Marker toggled through the same guarded add-or-remove, with IsStormcallerHero as its
        /// chainable form.
        /// </summary>
        public bool isStormcallerHero {
            get { return HasComponent(GameComponentIds.StormcallerHero); }
            set {
                if (value != isStormcallerHero) {
                    if (value) {
                        AddComponent(GameComponentIds.StormcallerHero, new BrataRen.ALDATIA.StormcallerHeroComponent());
                    } else {
                        RemoveComponent(GameComponentIds.StormcallerHero);
                    }
                }
            }
        }

        public Entity IsStormcallerHero(bool value) {
            isStormcallerHero = value;
            return this;
        }

        public BrataRen.ALDATIA.TutorialComponent tutorial { get { return (BrataRen.ALDATIA.TutorialComponent)GetComponent(GameComponentIds.Tutorial); } }

        /// <summary>
        /// Stores a tutorial id string as given.
        /// </summary>
        public Entity AddTutorial(string newId) {
            var component = new BrataRen.ALDATIA.TutorialComponent();
            component.id = newId;
            return AddComponent(GameComponentIds.Tutorial, component);
        }

        public BrataRen.ALDATIA.UnitComponent unit { get { return (BrataRen.ALDATIA.UnitComponent)GetComponent(GameComponentIds.Unit); } }

        public bool hasUnit { get { return HasComponent(GameComponentIds.Unit); } }

        /// <summary>
        /// Stores the UnitData into a new UnitComponent. The getter above reads it back without a
        /// presence check.
        /// </summary>
        public Entity AddUnit(BrataRen.ALDATIA.UnitData newData) {
            var component = new BrataRen.ALDATIA.UnitComponent();
            component.data = newData;
            return AddComponent(GameComponentIds.Unit, component);
        }

        public BrataRen.ALDATIA.ViewComponent view { get { return (BrataRen.ALDATIA.ViewComponent)GetComponent(GameComponentIds.View); } }

        public bool hasView { get { return HasComponent(GameComponentIds.View); } }

        /// <summary>
        /// Stores the view controller reference; the component only points to it and does not own
        /// it here.
        /// </summary>
        public Entity AddView(BrataRen.ALDATIA.IViewController newController) {
            var component = new BrataRen.ALDATIA.ViewComponent();
            component.controller = newController;
            return AddComponent(GameComponentIds.View, component);
        }

        public BrataRen.ALDATIA.WaveComponent wave { get { return (BrataRen.ALDATIA.WaveComponent)GetComponent(GameComponentIds.Wave); } }

        /// <summary>
        /// Adds the wave number. No replace method is offered alongside it here.
        /// </summary>
        public Entity AddWave(int newValue) {
            var component = new BrataRen.ALDATIA.WaveComponent();
            component.value = newValue;
            return AddComponent(GameComponentIds.Wave, component);
        }
    }

    public partial class Pool {
        /// <summary>
        /// Chains GetSingleEntity straight into GetComponent. If no entity is in the
        /// BacksideHeroUnit group, the call is made on null and throws, so test hasBacksideHeroUnit
        /// first.
        /// </summary>
        public BrataRen.ALDATIA.BacksideHeroUnit backsideHeroUnit { get { return (BrataRen.ALDATIA.BacksideHeroUnit)GetGroup(GameMatcher.BacksideHeroUnit).GetSingleEntity().GetComponent(GameComponentIds.BacksideHeroUnit); } }

        /// <summary>
        /// Relies on GetSingleEntity returning null when the group is empty. This is the presence
        /// test for the pool-wide singleton.
        /// </summary>
        public bool hasBacksideHeroUnit { get { return GetGroup(GameMatcher.BacksideHeroUnit).GetSingleEntity() != null; } }

        /// <summary>
        /// Finds or creates the pool's single holder, then sets the component on it. For example,
        /// the first call creates a fresh entity, and the second call updates that same entity.
        /// </summary>
        public Entity ReplaceBacksideHeroUnit(BrataRen.ALDATIA.HeroUnitData newValue) {
            var entity = GetGroup(GameMatcher.BacksideHeroUnit).GetSingleEntity();
            if (entity == null) {
                // The new entity has no component yet, so the ReplaceComponent call below also
                // serves as the first add.
                entity = CreateEntity();
            }

            var component = new BrataRen.ALDATIA.BacksideHeroUnit();
            component.value = newValue;
            return entity.ReplaceComponent(GameComponentIds.BacksideHeroUnit, component);
        }

        /// <summary>
        /// The one entity in the ChestDropped group, or null when none is flagged.
        /// </summary>
        public Entity chestDroppedEntity { get { return GetGroup(GameMatcher.ChestDropped).GetSingleEntity(); } }

        public bool isChestDropped {
            get { return chestDroppedEntity != null; }
            set {
                var entity = chestDroppedEntity;
                // Acts only when the wanted state differs from whether a flagged entity exists.
                // Setting true while one exists, or false while none does, is a no-op.
                if (value != (entity != null)) {
                    if (value) {
                        // Creates a brand-new entity holding only the marker. It never flags an
                        // existing entity.
                        CreateEntity().AddComponent(GameComponentIds.ChestDropped, new BrataRen.ALDATIA.ChestDroppedComponent());
                    } else {
                        // Destroys the found entity whole, with every other component it holds.
                        // For example, an entity flagged through Entity.IsChestDropped would be
                        // removed entirely, not just unflagged.
                        DestroyEntity(entity);
                    }
                }
            }
        }

        public Entity commanderEntity { get { return GetGroup(GameMatcher.Commander).GetSingleEntity(); } }

        public bool isCommander {
            get { return commanderEntity != null; }
            set {
                var entity = commanderEntity;
                // Same singleton-toggle rule as isChestDropped. Setting false destroys the
                // Commander entity, not just its component.
                if (value != (entity != null)) {
                    if (value) {
                        CreateEntity().AddComponent(GameComponentIds.Commander, new BrataRen.ALDATIA.CommanderComponent());
                    } else {
                        DestroyEntity(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Singleton flag with no entity accessor. It looks up the FastForward group afresh on each
        /// get and set, and false destroys the holder.
        /// </summary>
        public bool enableFastForward {
            get { return GetGroup(GameMatcher.FastForward).GetSingleEntity() != null; }
            set {
                var entity = GetGroup(GameMatcher.FastForward).GetSingleEntity();
                if (value != (entity != null)) {
                    if (value) {
                        CreateEntity().AddComponent(GameComponentIds.FastForward, new BrataRen.ALDATIA.FastForwardComponent());
                    } else {
                        DestroyEntity(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Needs an entity in the FrontlineHeroUnit group before it is read; otherwise GetComponent
        /// is called on null.
        /// </summary>
        public BrataRen.ALDATIA.FrontlineHeroUnit frontlineHeroUnit { get { return (BrataRen.ALDATIA.FrontlineHeroUnit)GetGroup(GameMatcher.FrontlineHeroUnit).GetSingleEntity().GetComponent(GameComponentIds.FrontlineHeroUnit); } }

        public bool hasFrontlineHeroUnit { get { return GetGroup(GameMatcher.FrontlineHeroUnit).GetSingleEntity() != null; } }

        /// <summary>
        /// Finds or creates the single frontline holder, then replaces its component. It never
        /// leaves two holders by creating when one exists.
        /// </summary>
        public Entity ReplaceFrontlineHeroUnit(BrataRen.ALDATIA.HeroUnitData newValue) {
            var entity = GetGroup(GameMatcher.FrontlineHeroUnit).GetSingleEntity();
            if (entity == null) {
                entity = CreateEntity();
            }

            var component = new BrataRen.ALDATIA.FrontlineHeroUnit();
            component.value = newValue;
            return entity.ReplaceComponent(GameComponentIds.FrontlineHeroUnit, component);
        }

        /// <summary>
        /// Reads GameData from the pool's single GameData entity. It assumes Entity.AddGameData has
        /// already run on some entity.
        /// </summary>
        public BrataRen.ALDATIA.GameDataComponent gameData { get { return (BrataRen.ALDATIA.GameDataComponent)GetGroup(GameMatcher.GameData).GetSingleEntity().GetComponent(GameComponentIds.GameData); } }

        public Entity gameStatusEntity { get { return GetGroup(GameMatcher.GameStatus).GetSingleEntity(); } }

        /// <summary>
        /// Goes through gameStatusEntity, so it fails the same way when no entity holds GameStatus;
        /// hasGameStatus guards it.
        /// </summary>
        public BrataRen.ALDATIA.GameStatusComponent gameStatus { get { return (BrataRen.ALDATIA.GameStatusComponent)gameStatusEntity.GetComponent(GameComponentIds.GameStatus); } }

        public bool hasGameStatus { get { return gameStatusEntity != null; } }

        /// <summary>
        /// Finds or creates the single status holder, then sets the new value.
        /// </summary>
        public Entity ReplaceGameStatus(BrataRen.ALDATIA.GameStatus newValue) {
            var entity = gameStatusEntity;
            if (entity == null) {
                entity = CreateEntity();
            }

            var component = new BrataRen.ALDATIA.GameStatusComponent();
            component.value = newValue;
            return entity.ReplaceComponent(GameComponentIds.GameStatus, component);
        }

        /// <summary>
        /// Reads the grid from the single Grid entity. It dereferences without a null test.
        /// </summary>
        public BrataRen.ALDATIA.GridComponent grid { get { return (BrataRen.ALDATIA.GridComponent)GetGroup(GameMatcher.Grid).GetSingleEntity().GetComponent(GameComponentIds.Grid); } }

        public BrataRen.ALDATIA.JuggernautRemainingDamageComponent juggernautRemainingDamage { get { return (BrataRen.ALDATIA.JuggernautRemainingDamageComponent)GetGroup(GameMatcher.JuggernautRemainingDamage).GetSingleEntity().GetComponent(GameComponentIds.JuggernautRemainingDamage); } }

        public bool hasJuggernautRemainingDamage { get { return GetGroup(GameMatcher.JuggernautRemainingDamage).GetSingleEntity() != null; } }

        /// <summary>
        /// Pool-wide counterpart of the Entity method. It finds the single holder, or makes a new
        /// entity when there is none, and then sets the value.
        /// </summary>
        public Entity ReplaceJuggernautRemainingDamage(int newValue) {
            var entity = GetGroup(GameMatcher.JuggernautRemainingDamage).GetSingleEntity();
            if (entity == null) {
                entity = CreateEntity();
            }

            var component = new BrataRen.ALDATIA.JuggernautRemainingDamageComponent();
            component.value = newValue;
            return entity.ReplaceComponent(GameComponentIds.JuggernautRemainingDamage, component);
        }

        /// <summary>
        /// Reads the last-hit time from the single LastHit entity, which must exist first.
        /// </summary>
        public BrataRen.ALDATIA.LastHitComponent lastHit { get { return (BrataRen.ALDATIA.LastHitComponent)GetGroup(GameMatcher.LastHit).GetSingleEntity().GetComponent(GameComponentIds.LastHit); } }

        /// <summary>
        /// Cast read through the NinjaHero singleton. Guard it with hasNinjaHero below.
        /// </summary>
        public BrataRen.ALDATIA.NinjaHeroComponent ninjaHero { get { return (BrataRen.ALDATIA.NinjaHeroComponent)GetGroup(GameMatcher.NinjaHero).GetSingleEntity().GetComponent(GameComponentIds.NinjaHero); } }

        public bool hasNinjaHero { get { return GetGroup(GameMatcher.NinjaHero).GetSingleEntity() != null; } }

        /// <summary>
        /// Find-or-create then replace, as in the other pool singletons. The hit count is replaced
        /// with newHitCount, not added to it.
        /// </summary>
        public Entity ReplaceNinjaHero(int newHitCount) {
            var entity = GetGroup(GameMatcher.NinjaHero).GetSingleEntity();
            if (entity == null) {
                entity = CreateEntity();
            }

            var component = new BrataRen.ALDATIA.NinjaHeroComponent();
            component.hitCount = newHitCount;
            return entity.ReplaceComponent(GameComponentIds.NinjaHero, component);
        }
    }
}
