/*
 * Static events for hitting an enemy and for the first enemy returning; each Raise method invokes
 * its event only when it has subscribers, so raising with none does nothing.
 */
namespace BrataRen.ALDATIA
{
    public static class GameEvents
    {
        public delegate void GameEventHandler();
        public static event GameEventHandler OnHitEnemy;

        public static void RaiseHitEnemyEvent()
        {
            if(OnHitEnemy != null) OnHitEnemy();
        }

        public delegate void FirstUnitHandler();
        public static event FirstUnitHandler OnFirstEnemyReturned;

        public static void RaiseFirstEnemyReturnedEvent()
        {
            if(OnFirstEnemyReturned != null) OnFirstEnemyReturned();
        }

    }
}
