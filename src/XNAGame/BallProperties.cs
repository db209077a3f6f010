/*
 * Holds ball tuning values as public static fields with preset defaults, so every reader shares
 * one mutable copy and a change made anywhere is seen everywhere; the constructor sets nothing.
 */
namespace XNAGame
{
    public class BallProperties
    {
        public BallProperties() { }
        public static float RADIUS = 24f;
        public static int   aimPredCount = 5;
        public static float launchpower = 600f;
        public static string texture = "ball";
        public static float _elasticity = 0.8f;
        public static float _friction = -0.8f;
        public static bool wallsticky = false;
        public static bool ceilingsticky = false;
        public static byte maxstickcount = 1;
        public static uint  noofshots = 0;
        public static bool trailEnabled = false;
    }
}
