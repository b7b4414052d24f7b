/*
 * Scrolls a compass strip sideways to follow the yaw of the player's target root, updating on each
 * PlayerStats.OnPlayerUpdate while the component is enabled. The first update with no cached
 * target only stores the target and returns, so the strip moves from the second update on.
 */
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class CompassUIController : MonoBehaviour
{
   private Transform targetTransform;

   private RectTransform links;
   private Vector3 defaultPosition;

   [SerializeField]
   private Vector3 offset;

   [SerializeField]
   private float multiplier = 1.6F;

   void Start ()
   {
      links = GetComponent <RectTransform>();
      defaultPosition = links.localPosition;
   }

   private void OnEnable() {
      PlayerStats.OnPlayerUpdate += PlayerUpdate;
   }
   private void OnDisable() {
      PlayerStats.OnPlayerUpdate -= PlayerUpdate;
   }

   private void PlayerUpdate()
   {
      if( !targetTransform )
      {
         targetTransform = SingletonMonoBehaviour<PersonInput>.Instance._controller._targetManager._targetRoot;
         return;
      }
      
      var compassTiltByCamera = SingletonMonoBehaviour<PersonInput>.Instance._controller._targetManager._targetRoot.rotation.eulerAngles.y + offset.y;
      // Folds the angle into -180..180 so the strip moves both ways from centre: 270 becomes -90,
      // and x becomes 90 * 1.6 = 144 with the default multiplier.
      if( compassTiltByCamera > 180 )
         compassTiltByCamera -= 360;
      defaultPosition.x = -compassTiltByCamera * multiplier;

      links.localPosition = defaultPosition;
   }
}
