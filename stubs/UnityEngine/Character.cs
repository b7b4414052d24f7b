// Stand-in for the Unity engine (UnityEngine): the CharacterController moves its object by the
// motion it is given while it is enabled; nothing collides.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            if (!enabled)
            {
                return;
            }
            transform.position += motion;
        }
    }
}
