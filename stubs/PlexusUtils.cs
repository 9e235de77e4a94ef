// Stand-in for the ModRecalculate plugin (com.Plexus.ModRecalculate): its stat events, and the
// recalculation of a body that it hooks into the game.
using System;
using RoR2;

namespace PlexusUtils
{
    public static class ModRecalculate
    {
        public static event Func<CharacterBody, float> HealthRecalculation;

        public static event Func<CharacterBody, float> DamageRecalculation;

        public static event Func<CharacterBody, float> RegenRecalculation;

        public static event Func<CharacterBody, float> AttackSpeedRecalculation;

        public static event Func<CharacterBody, float> MoveSpeedRecalculation;

        public static event Func<CharacterBody, float> JumpPower;

        /// <summary>
        /// Sets each stat of the body to its base value plus what every hook of its event adds.
        /// </summary>
        public static void RecalculateStats(CharacterBody body)
        {
            body.maxHealth = body.baseMaxHealth + Sum(HealthRecalculation, body);
            body.damage = body.baseDamage + Sum(DamageRecalculation, body);
            body.regen = body.baseRegen + Sum(RegenRecalculation, body);
            body.attackSpeed = body.baseAttackSpeed + Sum(AttackSpeedRecalculation, body);
            body.moveSpeed = body.baseMoveSpeed + Sum(MoveSpeedRecalculation, body);
            body.jumpPower = body.baseJumpPower + Sum(JumpPower, body);
        }

        private static float Sum(Func<CharacterBody, float> hooks, CharacterBody body)
        {
            float sum = 0;
            if (hooks != null)
            {
                // A plain call of a multicast delegate returns only the last hook's value.
                foreach (Func<CharacterBody, float> hook in hooks.GetInvocationList())
                {
                    sum += hook(body);
                }
            }
            return sum;
        }
    }
}
