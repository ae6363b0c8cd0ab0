/*
 * Adds an AsString extension to DamageType that returns the enum member's name through ToString.
 */
using System;

namespace ZendaRa.StrategyGameKit
{
    public static class DamageTypeExtension
    {
        public static String AsString(this DamageType type)
        {
            return type.ToString();
        }
    }
}
