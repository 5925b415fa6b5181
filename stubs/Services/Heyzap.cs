// Stand-in for the Heyzap SDK (namespace Heyzap): starting it prints a line.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int flags)
        {
            Debug.Log("Heyzap: started (publisher " + publisherId + ", flags " + flags + ")");
        }
    }
}
