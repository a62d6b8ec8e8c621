/*
 * Base view for a GameObject tied to an entity. Awake caches the optional Collider2D and
 * Rigidbody2D. Position and scale read and write the local transform, Show and Hide turn the
 * object on and off, and Reset unlinks it from its entity.
 */
using Entitas;
using BrataRen.ALDATIA;
using UnityEngine;

namespace BrataRen.ALDATIA
{
	public class ViewController : MonoBehaviour, IViewController
	{
		[HideInInspector]
		public Collider2D collider;
		[HideInInspector]
		public Rigidbody2D rigidbody;

		void Awake()
		{
			collider = GetComponent<Collider2D>();
			rigidbody = GetComponent<Rigidbody2D>();	

			// A view may have no Collider2D, and this check keeps Awake from throwing on such
			// objects.
			if(collider != null)
				collider.isTrigger = false;
		}

		#region IViewController implementation
		public virtual Vector3 position
		{
			get{ return transform.localPosition; }
			set{ transform.localPosition = value; }
		}

		public virtual Vector3 scale
		{
			get{ return transform.localScale; }
			set{ transform.localScale = value; }
		}

		public virtual void Link (Entity entity, Pool pool)
		{
			gameObject.Link(entity, pool);
		}

		public virtual void Show (bool animated)
		{
			gameObject.SetActive(true);
		}

		public virtual void Hide (bool animated)
		{
			gameObject.SetActive(false);
		}

		public virtual void Reset ()
		{
			gameObject.Unlink();
		}

		GameObject IViewController.gameObject
		{
			get
			{
				return gameObject;
			}
		}
		#endregion
	}
}
