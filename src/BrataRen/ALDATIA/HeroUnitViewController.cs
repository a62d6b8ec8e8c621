/*
 * Controls a hero unit's view while it flies. Every frame it points the unit along its velocity
 * and compares its height with Constants.ACTIVATE_UNIT_THRESHOLD. The first frame above that line
 * activates the unit once, playing an entry sound, making the collider solid for most hero types
 * and signalling the last spawn. Dropping back to or below the line afterwards marks the entity
 * dead. Reset returns the unit to the inactive, trigger-only, hidden state for reuse.
 */
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class HeroUnitViewController : ViewController
    {
        public GameObject visualGO;
        public SpriteRenderer baseSprite;

        private bool isActiveInGame;
        private HeroUnitData heroUnitData;


        public override void Show(bool animated)
        {
            base.Show(animated);
            // Hero data is read from the linked entity at show time, and Update and PlaySFX rely
            // on it being set.
            heroUnitData = GetComponent<EntityLink>().entity.heroUnit.data;
            collider.isTrigger = true;
        }

        private void Update()
        {
            // Aligns the unit's up axis with its direction of travel.
            transform.up = rigidbody.velocity.normalized;
            bool outOfScreen = transform.position.y <= Constants.ACTIVATE_UNIT_THRESHOLD;
            // isActiveInGame makes this block run once per spawn, on the first frame the unit is
            // above the threshold.
            if (!isActiveInGame && !outOfScreen)
            {
                isActiveInGame = true;
                PlaySFX();
                // Juggernaut and ninja stay triggers so they pass through enemies; the others become
                // solid once they are on screen.
                if (heroUnitData.heroType != HeroType.Juggernaut && heroUnitData.heroType != HeroType.Ninja)
                {
                    collider.isTrigger = false;
                }

                if (gameObject.GetEntityLink().entity.isLastUnit)
                {
                    // A separate entity marks that the last unit has spawned, for systems that
                    // watch that flag.
                    Pools.sharedInstance.game.CreateEntity().IsLastUnitSpawned(true );
                }
            }

            // Only activated units die below the line, so a unit that has not yet risen into view
            // is not killed.
            if (isActiveInGame && outOfScreen)
            {
                gameObject.GetEntityLink().entity.isDead = true;
            }

            // The visual is shown only above the threshold.
            visualGO.SetActive(!outOfScreen);
        }

        public override void Reset()
        {
            base.Reset();
            isActiveInGame = false;
            collider.isTrigger = true;
            visualGO.SetActive(false);
        }

        private void PlaySFX()
        {
            // A hero type with no case here plays no sound.
            switch (heroUnitData.heroType)
            {
                case HeroType.Juggernaut:
                    GameServices.GetAudioService().PlayEffect("juggernaut_enter");
                    break;
                case HeroType.Kamikaze:
                    GameServices.GetAudioService().PlayEffect("kamikaze_ready");
                    break;
                case HeroType.Ninja:
                    GameServices.GetAudioService().PlayEffect("ninja_enter");
                    break;
                case HeroType.PoisonIvy:
                    GameServices.GetAudioService().PlayEffect("poison_ivy_enter");
                    break;
                case HeroType.Hotshot:
                    GameServices.GetAudioService().PlayEffect("hotshot_enter");
                    break;
                case HeroType.Stormcaller:
                    GameServices.GetAudioService().PlayEffect("stormcaller_enter");
                    break;
            }
        }
    }
}
