/*
 * Drives a hero projectile whose collider is a trigger. While enabled, it gives its unit entity a
 * NinjaHero component and marks the unit dead when the shared hit count reaches zero. On trigger
 * entry it marks enemies and shows pooled hit particles, reflects its own velocity off tagged
 * walls, and nudges near-horizontal motion. Because the collider is a trigger, wall bounces are
 * done by hand here rather than by the physics engine.
 */
using Entitas;
using BrataRen.ALDATIA;
using BrataRen.Framework.Services.AudioService;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NinjaCollisionController : MonoBehaviour
{
    Rigidbody2D rigidbody;
    EntityLink unitLink;
    private List<GameObject> particles;

    private void Awake()
    {
        rigidbody = this.GetComponent<Rigidbody2D>();
        unitLink = this.GetComponentInParent<EntityLink>();
        particles = new List<GameObject>();
    }

    /// <summary>
    /// Replaces the component with 5 before subscribing, so OnHitCountChanged does not see this
    /// first replace.
    /// </summary>
    private void OnEnable() {
        if (unitLink != null && unitLink.entity != null) {
            unitLink.entity.ReplaceNinjaHero(5);
        }

        if (Entitas.Pools.sharedInstance != null && Entitas.Pools.sharedInstance.game != null)
            Entitas.Pools.sharedInstance.game.GetGroup(GameMatcher.NinjaHero).OnEntityAdded += OnHitCountChanged;
    }

    /// <summary>
    /// Reads the pool's single NinjaHero entity rather than the entity passed in, and marks this
    /// unit dead when its hit count is 0.
    /// </summary>
    void OnHitCountChanged(Group group, Entity entity, int index, IComponent component) {
        if (Entitas.Pools.sharedInstance.game.ninjaHero.hitCount == 0) {
            unitLink.entity.IsDead(true);
        }
    }

    private void OnDisable() {
        if (unitLink != null && unitLink.entity != null) {
            unitLink.entity.RemoveNinjaHero();
        }

        if (Entitas.Pools.sharedInstance != null && Entitas.Pools.sharedInstance.game != null)
            Entitas.Pools.sharedInstance.game.GetGroup(GameMatcher.NinjaHero).OnEntityAdded -= OnHitCountChanged;
    }

    /// <summary>
    /// OnDisable normally runs first and has already removed the component, so the hasNinjaHero
    /// check skips a second removal. Unsubscribing again leaves the event unchanged.
    /// </summary>
    void OnDestroy()
    {
        if (unitLink != null && unitLink.entity != null && unitLink.entity.hasNinjaHero) {
            unitLink.entity.RemoveNinjaHero();
        }

        if (Entitas.Pools.sharedInstance != null && Entitas.Pools.sharedInstance.game != null)
            Entitas.Pools.sharedInstance.game.GetGroup(GameMatcher.NinjaHero).OnEntityAdded -= OnHitCountChanged;
    }


    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("EnemySoft"))
        {
            EntityLink enemyLink = collider.gameObject.GetComponentInParent<EntityLink>();
            if(unitLink != null && enemyLink != null)
            {
                // The hit event and sound fire on every qualifying contact. The NinjaDamage
                // component and particle are added only when the enemy has none yet and the unit
                // lacks BringDownBalls.
                if(enemyLink.entity.hasHealth && unitLink.entity.hasDamage)
                {
                    if (!enemyLink.entity.hasNinjaDamage  && !unitLink.entity.hasBringDownBalls) {
                        enemyLink.entity.AddNinjaDamage(unitLink.entity.damage.value);
                        GameObject ninjaDamageParticle = ObjectPool.GetInstance().GetObject("NinjaDamage");
                        ninjaDamageParticle.gameObject.transform.position = collider.gameObject.transform.position;
                        if(enemyLink.entity.enemy.data.type.Equals("superstrong"))
                        {
                            ninjaDamageParticle.transform.localScale = Vector3.one * 1;
                        }
                        else
                        {
                            ninjaDamageParticle.transform.localScale = Vector3.one * 0.5f;
                        }
                        ninjaDamageParticle.SetActive(true);
                        particles.Add(ninjaDamageParticle);
                        // Each delayed call returns every particle in the list, including ones
                        // added after it was scheduled. A later particle can therefore go back to
                        // the pool before its own second is up.
                        LeanTween.delayedCall(1f, ReturnParticles);
                    }
                    GameEvents.RaiseHitEnemyEvent();
                    GameServices.GetAudioService().PlayEffect("ninja_hit", 1f, 1f, false);
                }
            }
        }
        // Walls are matched by tag for reflection and by layer for sound, independently of each
        // other.
        if (collider.gameObject.CompareTag("LeftWall") || collider.gameObject.CompareTag("RightWall")) {
            rigidbody.velocity = new Vector2(-rigidbody.velocity.x, rigidbody.velocity.y);
        }
        if (collider.gameObject.CompareTag("TopWall")) {
            rigidbody.velocity = new Vector2(rigidbody.velocity.x, -rigidbody.velocity.y);

        }
        if (collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            GameServices.GetAudioService().PlayEffect("hitwall", 1f, 1f, false);
        }

        // Runs on every trigger entry, enemies included. Mathf.Sign(0) is 1 in Unity, so a
        // perfectly horizontal velocity gains y = +1.
        float angleRight = Vector3.Angle(Vector3.right, rigidbody.velocity);
        float angleLeft = Vector3.Angle(Vector3.left, rigidbody.velocity);
        if(angleRight <= Constants.MIN_BOUNCE_ANGLE || angleLeft <= Constants.MIN_BOUNCE_ANGLE)
        {
            // avoid bounce between 2 wall and make it loop
            float velocityX = Mathf.Sqrt(Mathf.Max(0, Mathf.Pow(rigidbody.velocity.x, 2) - 2*Mathf.Abs(rigidbody.velocity.y) - 1));
            // Pushes y one unit further in its own sign and rebuilds x from the formula above.
            // Example: velocity (10, 0.5) gives sqrt(100 - 1 - 1) ≈ 9.9, so the new velocity is
            // (9.9, 1.5). If the radicand goes negative, x becomes 0.
            rigidbody.velocity = new Vector2(velocityX * Mathf.Sign(rigidbody.velocity.x), rigidbody.velocity.y + Mathf.Sign(rigidbody.velocity.y)*1);
        }
    }

    void ReturnParticles(){
        foreach (var item in particles)
        {
            ObjectPool.GetInstance().ReturnObject(item);
        }
        particles.Clear();
    }
}
