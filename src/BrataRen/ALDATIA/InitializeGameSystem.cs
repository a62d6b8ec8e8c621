/*
 * Seeds the pool at startup with four entities and then enables the power-up buttons. The entities
 * are: game data at the origin; the commander, with wall health from the stored game data, an
 * empty damage list and hit wave 0; the game status starting at ENEMIES_SPAWNING with score and
 * last hit 0; and an empty grid 6 wide and 10 high.
 */
using System.Collections.Generic;
using Entitas;
using BrataRen.Framework.SceneAttach;
using UnityEngine;
using BrataRen.Framework.Context;

namespace BrataRen.ALDATIA {
    public class InitializeGameSystem : ISetPool, IInitializeSystem {
        #region Member variables
            private Pool pool;
        #endregion

        #region ISetPool implementation
            public void SetPool (Pool pool) {
                this.pool = pool;
            }
        #endregion

        #region IInitializeSystem implementation
            public void Initialize () {
                GameData gameData = (GameData)Context.GetInstance ().GetData ("game_context", "game_data");
                pool.CreateEntity ().AddGameData (Vector3.zero);
                pool.CreateEntity ().IsCommander (true).AddHealth (gameData.player.commander.wall.health, new List<Damage>() { }).AddHitWave(0);
                pool.CreateEntity ().AddGameStatus (GameStatus.ENEMIES_SPAWNING).AddScore (0).AddLastHit(0);
                // The array's dimensions match the Size, since grid scans index nodes[column, row]
                // against size.width and size.height.
                pool.CreateEntity ().AddGrid (new Size (6, 10), new Entity[6, 10]);
                UiUtils.EnablePowerUpButtons ();
            }
        #endregion
    }
}
