/*
 * Holds the game's tuning values as constants in nested static classes, which other scripts read
 * by full path such as Common.PLAYER.SPEED. The stage controller takes the frame rate from COMMON,
 * uses PLAYER to gate running and to offset the camera, takes a background colour from STAGE and
 * times an ad delay from TIME. The trap script moves and triggers traps from the TRAP values.
 */
using UnityEngine;

namespace Common
{
    public static class COMMON
    {
        public const int FRAME_RATE = 60;
    }

    public static class PLAYER
    {
        public const float SPEED = 9; 
        public const float MASS = 2;
        public const float GRAVITY = 6;
        public const int JUMP = 1600;
        public const int SPRING_JUMP = 3500;
        public const float CAMERA_X = 4;
    }

    public static class STAGE
    {
        /// <summary>
        /// Camera background colours, one for each stage in a cycle of four.
        /// </summary>
        public static readonly Color[] BG_COLOR =
        {
            new Color(0.55f, 0.80f, 0.95f),
            new Color(0.95f, 0.75f, 0.50f),
            new Color(0.60f, 0.85f, 0.60f),
            new Color(0.30f, 0.30f, 0.50f)
        };
    }

    public static class TIME
    {
        public const float TAP_ADD = 0.4f;
        public const float SELECT_LOAD = 2.0f;
        /// <summary>
        /// Evaluates to 86400.
        /// </summary>
        public const int NOTIFICATION = 1 * 60 * 60 * 24;
    }

    public static class TRAP
    {
        public const float TUBE_DISTANCE = 2.0f;

        public static class POWER
        {
            public const float UP_BLOCK = 5f;
            public const float DOWN_BLOCK = 5f;
        }

        public static class SPEED
        {
            public const float UP_BLOCK = 2f;
            public const float DOWN_BLOCK = 2f;
            /// <summary>
            /// ROCKET and TOGE are added once per frame without Time.deltaTime, while SAW is
            /// multiplied by Time.deltaTime and so acts as degrees per second.
            /// </summary>
            public const float ROCKET = 0.1f;
            public const float TOGE = 0.05f;
            public const float SAW = 200;
        }
    }
}
