/*
 * ApplyDamage only queues a Damage; HealthSystem later applies the queue. DeadComponent flags
 * entities that HealthSystem destroys on its next run.
 */
using Entitas;

namespace BrataRen.ALDATIA
{
    public struct Damage
    {
        public int value;

        public Damage(int value)
        {
            this.value = value;
        }
    }

    [Game]
    public class DeadComponent : IComponent { }

    [Game]
    public class HealthComponent : IComponent
    {
        public int value;
        public System.Collections.Generic.List<Damage> pendingDamages;

        public void ApplyDamage(Damage damage)
        {
            pendingDamages.Add(damage);
        }
    }
}
