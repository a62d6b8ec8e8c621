/*
 * Turns a ForceComponent on a viewed unit or hero unit into a Rigidbody2D force. When Force is
 * added, its strength times its direction is pushed onto the view's body and the component is
 * removed, so each added force acts once.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    [Game]
    public class ForceComponent : IComponent
    {
        public float strength;
        public Vector3 direction;
    }

    // Hack! Should not use RigidBody2d stuff yet though for the sake of dev ease, lets go with it.
    public class ForceSystem : IReactiveSystem
    {
        public TriggerOnEvent trigger
        {
            get
            {
                return Matcher.AllOf(GameMatcher.Force, GameMatcher.View).AnyOf(GameMatcher.Unit, GameMatcher.HeroUnit).OnEntityAdded();
            }
        }

        public void Execute(List<Entity> entities)
        {
            foreach (Entity entity in entities)
            {
                Rigidbody2D rigidbody = entity.view.controller.gameObject.GetComponent<Rigidbody2D>();
                rigidbody.AddForce(entity.force.strength * entity.force.direction);
                // Removing the component lets the next added force trigger the system again.
                entity.RemoveForce();
            }
        }
    }
}
