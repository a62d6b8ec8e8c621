/*
 * Exposes the shared GameData stored in the context under game_context and game_data.
 */
using BrataRen.Framework.Context;

namespace BrataRen.ALDATIA 
{
    public static class GameUtils 
    {
        public static GameData game 
        {
            get { return (GameData) Context.GetInstance().GetData("game_context", "game_data"); }
        }
    }
}
