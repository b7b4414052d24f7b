/*
 * Bucket use. On the peak it looks along the crosshair ray, trigger colliders included, for a
 * DropBase and collects it when allowed.
 */
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    public class BucketAttack : AttackWeapon
    {
        public override Enums.AttackType Type
        {
            get { return Enums.AttackType.Bucket; }
        }

        public override void OnPeak(Ray ray)
        {
  
            RaycastHit hit;
            var water = PlayerAttack.GetHitted<DropBase>(CrossHair.CrossHairUIController.Instance.attackRay, out hit, 0.3f, QueryTriggerInteraction.Collide);
            if (!water)
            {
                Debug.Log("drop not found");
                return;
            }
                
            // Only a pickupable drop whose PickupTime is exactly 0 is taken, and only then is
            // bucket durability spent.
            if (water.IsPickupAble && water.PickupTime == 0)
            {
                // The drop is given the animator object's position.
                water.GetDrop(PlayerAttack.Animator.transform.position);
                PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);
            }
        }
    }
}
