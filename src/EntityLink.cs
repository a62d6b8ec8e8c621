/*
 * Component that ties a GameObject to one Entitas entity and its pool. Link retains the entity
 * with this component as owner and Unlink releases it, so calls must alternate Link, Unlink.
 */
using System;
using Entitas;
using UnityEngine;
using BrataRen.ALDATIA;

public class EntityLink : MonoBehaviour {
    Entity _entity;
    Pool _pool;
    public Entity entity {
        get { return _entity; }
    }

    public Pool pool {
        get { return _pool; }
    }

    public void Link(Entity entity, Pool pool) {
        if(_entity != null) {
            // Guards against retaining a second entity without releasing the first.
            throw new Exception("EntityLink is already linked to " + _entity + "!");
        }

        _entity = entity;
        _pool = pool;
        // Retaining with this as owner keeps the entity alive until the matching Release in
        // Unlink.
        _entity.Retain(this);
    }

    public void Unlink() {
        if(_entity == null) {
            throw new Exception("EntityLink is already unlinked!");
        }

        _entity.Release(this);
        _entity = null;
        _pool = null;
    }
}

public static class EntityLinkExtension {
    public static EntityLink GetEntityLink(this GameObject gameObject) {
        return gameObject.GetComponent<EntityLink>();
    }

    /// <summary>
    /// Adds an EntityLink component only when the GameObject has none, so relinking reuses it.
    /// </summary>
    public static EntityLink Link(this GameObject gameObject, Entity entity, Pool pool) {
        var entityLink = gameObject.GetEntityLink();
        if(entityLink == null) {
            entityLink = gameObject.AddComponent<EntityLink>();
        }

        entityLink.Link(entity, pool);

        return entityLink;
    }

    public static void Unlink(this GameObject gameObject) {
        // Throws NullReferenceException if the GameObject has no EntityLink.
        gameObject.GetEntityLink().Unlink();
    }
}
