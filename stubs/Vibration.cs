// Stand-in for the device's vibrator, which GameManager and CarsCannon call: each vibration is
// logged.
using UnityEngine;

namespace ParkIt
{
    public static class Vibration
    {
        public static void PlayDefaultVibe() => Debug.Log("Vibration: default");
        public static void PlaySlightVibe() => Debug.Log("Vibration: slight");
    }
}
