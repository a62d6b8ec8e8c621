/*
 * Builds the Game, Meta and Ui Entitas pools from each pool's component-id table and keeps them on
 * an instance, usually sharedInstance. That instance starts with all three fields null.
 * SetAllPools must run before allPools or the fields are read, and calling it again replaces them
 * with fresh, empty pools.
 */
using System;
using Entitas;

namespace Entitas
{
    public class Pools
    {
        public Pool game;
        public Pool meta;
        public Pool ui;

        static Pools _sharedInstance;

        public Pools() { }

        public static Pool CreateGamePool()
        {
            // The count, names and types come from the same table and must agree in length and
            // order.
            return CreatePool("Game", GameComponentIds.TotalComponents, GameComponentIds.componentNames, GameComponentIds.componentTypes);
        }

        public static Pool CreateMetaPool()
        {
            return CreatePool("Meta", MetaComponentIds.TotalComponents, MetaComponentIds.componentNames, MetaComponentIds.componentTypes);
        }

        public static Pool CreateUiPool()
        {
            return CreatePool("Ui", UiComponentIds.TotalComponents, UiComponentIds.componentNames, UiComponentIds.componentTypes);
        }


        /// <summary>
        /// A new array is built on every read, and it holds nulls until SetAllPools has run.
        /// </summary>
        public Pool[] allPools { get { return new[] {
            game,
            meta,
            ui};
        }}

        public void SetAllPools()
        {
            game = CreateGamePool();
            meta = CreateMetaPool();
            ui = CreateUiPool();
        }

        public static Pools sharedInstance
        {
            get
            {
                if (_sharedInstance == null)
                {
                    _sharedInstance = new Pools();
                }

                return _sharedInstance;
            }

            // Assigning null makes the next read create a fresh, unpopulated Pools.
            set { _sharedInstance = value; }
        }

        public static Pool CreatePool(string poolName, int totalComponents, string[] componentNames, Type[] componentTypes)
        {
            return new Pool(totalComponents, 0, new PoolMetaData(poolName, componentNames, componentTypes));
        }
    }
}
