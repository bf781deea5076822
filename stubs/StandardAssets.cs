// Stand-in for Unity's Standard Assets characters: the first-person controller and the third-person
// character are empty components (no input, no movement); AICharacterControl only holds its target.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
    }
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
    }

    public class AICharacterControl : MonoBehaviour
    {
        public Transform target;

        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}
