/*
 * Adds a bit-flag containment test for MyRaycastType values.
 */
using System;

namespace ZendaRa.StrategyGameKit
{
    public static class MyRaycastTypeExtensions
    {
        /// <summary>
        /// Contains the specified type.
        /// </summary>
        /// <param name="container">Container.</param>
        /// <param name="type">Type.</param>
        public static bool Contains(this MyRaycastType container, MyRaycastType type)
        {
            // Every bit of type must be set in container. For example, container 0b0101 contains
            // 0b0100 but not 0b0110, and a zero type always counts as contained.
            if ((container & type) == type)
            {
                return true;
            }
            return false;
        }
    }
}
