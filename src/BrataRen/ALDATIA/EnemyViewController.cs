/*
 * Drives the on-screen look of one enemy. It borrows a visual and a chest effect from the shared
 * object pool, styles the health bar by enemy type, toggles a shield, and pops a damage number
 * whose font size is tweened up and back with LeanTween. Reset hands every borrowed pooled object
 * back, including registered particles, and clears the damage text and tween so the controller can
 * serve another enemy. Show must run before a damage pop, because it records the base font size
 * that the tween starts from and returns to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace BrataRen.ALDATIA
{
    public class EnemyViewController : ViewController
    {
        public FilledSpriteRenderer healthBarFill;
        public TMPro.TextMeshPro healthText;
        public TMPro.TextMeshPro damageText;
        public SpriteRenderer healthBarBorder;
        public GameObject shield;
        public GameObject visualContainer;
        private GameObject visual;
        private Vector3 initialScale;
        private float initialFontSize;
        private GameObject chestFx;
        [HideInInspector]
        public bool hasShield;
        /// <summary>
        /// Running total of damage pops since the last tween finished. OnTweenComplete and Reset
        /// set it back to zero.
        /// </summary>
        private int damageToShow;
        private int? tweenId;
        /// <summary>
        /// Handle of the font-size pop tween. It is set when a pop starts and nulled in
        /// OnTweenComplete. AddTween and CancelTween test it before cancelling.
        /// </summary>
        private LTDescr textTween;


        List<GameObject> particles;

        private void Start()
        {
            particles = new List<GameObject>();
        }


        public override void Show(bool animated)
        {
            base.Show(animated);
            // Base size for the pop tween, stored on every Show. Reset writes it back onto the
            // text.
            initialFontSize = damageText.fontSize;
            damageText.gameObject.SetActive(false);
        }

        public override void Reset()
        {
            // The borrowed visual goes back to the pool before the reference is dropped. SetVisual
            // takes a fresh one for the next enemy.
            ObjectPool.GetInstance().ReturnObject(visual);
            visual = null;
            shield.gameObject.SetActive(false);
            hasShield = false;
            ReturnParticles(); //pools all the particles that is attached to the enemies but is in the pool system
            ReturnChestFx();
            base.Reset();
            damageText.gameObject.SetActive(false);
            damageToShow = 0;
            CancelTween();
            // A pop cut off mid-grow would leave the text enlarged, so the recorded base size is
            // restored.
            damageText.fontSize = initialFontSize;
        }

        public void SetHealthBarColor(Color color)
        {
            healthBarFill.GetComponent<SpriteRenderer>().color = color;
        }

        public void SetVisual(string key, string type)
        {
            visual = ObjectPool.GetInstance().GetObject(key);
            // The visual is reparented keeping its world transform, then its local position is
            // zeroed so it sits on the container's origin.
            visual.transform.SetParent(visualContainer.transform, true);
            visual.transform.localPosition = Vector3.zero;
            healthBarBorder.color = EnemyVisualFactory.Instance.GetEnemyHealthBarBorderColor(type);
            healthText.fontMaterial = EnemyVisualFactory.Instance.GetEnemyHealthBarTextMeshMaterial(type);
            healthText.fontSize = EnemyVisualFactory.Instance.GetEnemyHealthTextSize(type);
            // Scale depends on type: "superstrong" gets 1.5 and every other type 0.75, so a
            // superstrong visual is twice the size of the rest.
            if (type.Equals("superstrong"))
            {
                visual.transform.localScale = Vector3.one * 1.5f;
            }
            else
            {
                visual.transform.localScale = Vector3.one * .75f;
            }

            visual.gameObject.SetActive(true);
        }

        public void AnimateDamage()
        {
            visual.GetComponent<Animator>().Play("GetHit");
        }

        public void AnimateRangeAttack()
        {
            visual.GetComponent<Animator>().Play("Attack");
        }

        public void PlayDamageAnimation(int value)
        {
            // Each hit restarts the pop. The text shows only this hit's value with a minus sign,
            // so a hit of 12 reads "-12", while damageToShow keeps summing until the tween
            // completes.
            damageToShow += value;
            damageText.text = "-" + value;
            damageText.gameObject.SetActive(true);
            AddTween();
        }

        public void AddShield()
        {
            hasShield = true;
            shield.gameObject.SetActive(true);
        }

        public void AddChestFx()
        {
            // The effect is placed at the enemy's world position, then parented to it so it
            // follows the enemy. It stays until ReturnChestFx, which Reset calls.
            chestFx = ObjectPool.GetInstance().GetObject("EnemyChestFX");
            chestFx.transform.position = gameObject.transform.position;
            chestFx.transform.SetParent(gameObject.transform);
            chestFx.SetActive(true);
        }

        public void ReturnChestFx()
        {
            // The null check lets Reset call this whether or not an effect was added. Nulling
            // afterwards prevents returning the same pooled object twice.
            if (chestFx != null)
            {
                ObjectPool.GetInstance().ReturnObject(chestFx);
                chestFx = null;
            }
        }

        private void OnFontSizeChanged(float value)
        {
            damageText.fontSize = value;
        }

        public void AddParticleToList(GameObject particle)
        {
            // Registered particles are returned to the pool in bulk by ReturnParticles during
            // Reset.
            particles.Add(particle);
        }

        public void ReturnParticles()
        {
            foreach (GameObject part in particles)
            {
                ObjectPool.GetInstance().ReturnObject(part);
            }

            // Clearing after returning keeps a later Reset from handing the same objects back
            // again.
            particles.Clear();
        }

        private void CancelTween()
        {
            if (textTween != null)
            {
                LeanTween.cancel(damageText.gameObject, textTween.id);
            }
        }

        private void AddTween()
        {
            if (textTween != null)
            {
                CancelTween();
            }

            // Font size runs from the base to 1.5 times the base over 0.3 s, then ping-pongs back
            // once, so a base of 10 goes 10, 15, 10. OnTweenComplete then hides the text.
            textTween = LeanTween.value(damageText.gameObject, OnFontSizeChanged,
                    initialFontSize, (initialFontSize * 3f / 2f), 0.3f)
                .setLoopPingPong(1)
                .setOnComplete(OnTweenComplete);
        }

        private void OnTweenComplete()
        {
            damageText.gameObject.SetActive(false);
            damageToShow = 0;
            textTween = null;
        }
    }
}
