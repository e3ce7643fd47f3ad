/*
 * Reports a story as available and ended; both properties always return true.
 */
using UnityEngine;

namespace StorySystem
{
    public class StorySystem : MonoBehaviour
    {
        public bool StoryIsAvailbe { get { return true; } }
        public bool StoryIsEnd
        {
            get
            {
                return true;
            }
        }
    }
}
