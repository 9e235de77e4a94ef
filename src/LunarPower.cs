/*
 * Scales character stats by the first local user's lunar coin count, using events raised by the
 * ModRecalculate plugin. Awake binds the config entries and then subscribes a handler to each stat
 * event whose toggle is on. Every handler first caches the first local user, then passes one base
 * stat to BonusCalc. BonusCalc returns that stat times the capped coin count times the configured
 * percentage. The cached user and coin count are shared by all handlers.
 */
using BepInEx;
using BepInEx.Configuration;
using PlexusUtils;
using RoR2;

namespace LunarPower
{
    /// <summary>
    /// Every stat hook below is an event on ModRecalculate, so this plugin declares it as a hard
    /// dependency.
    /// </summary>
    [BepInDependency("com.Plexus.ModRecalculate", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.ixvitec.lunarpower", "LunarPower", "1.0.0")]
    public class LunarPower : BaseUnityPlugin
    {
        /// <summary>
        /// Filled on the first handler call and kept afterwards. It is shared by every handler, so
        /// the coin count always comes from this user, not from the character being recalculated.
        /// </summary>
        private LocalUser user;

        /// <summary>
        /// Effective coin count after applying CoinLimit, kept between calls.
        /// </summary>
        private float bonus;

        public static ConfigWrapper<int> Percentage { get; private set; }

        public static ConfigWrapper<int> CoinLimit { get; private set; }

        public static ConfigWrapper<bool> IsRecalcAttackSpeedEnabled { get; private set; }

        public static ConfigWrapper<bool> IsRecalcMaxHealthEnabled { get; private set; }

        public static ConfigWrapper<bool> IsRecalcRegenEnabled { get; private set; }

        public static ConfigWrapper<bool> IsRecalcDamageEnabled { get; private set; }

        public static ConfigWrapper<bool> IsRecalcMoveSpeedEnabled { get; private set; }

        public static ConfigWrapper<bool> IsRecalcJumpPowerEnabled { get; private set; }

        private void Awake()
        {
            // This must run before the checks below, which read the wrappers it assigns.
            this.SetConfigWraps();

            // The toggles are read only here, so changing one later in the config does not add or
            // remove a subscription.
            if (IsRecalcMaxHealthEnabled.Value)
                ModRecalculate.HealthRecalculation += this.RecalcMaxHealth;
            if (IsRecalcDamageEnabled.Value)
                ModRecalculate.DamageRecalculation += this.RecalcDamage;
            if (IsRecalcRegenEnabled.Value)
                ModRecalculate.RegenRecalculation += this.RecalcRegen;
            if (IsRecalcAttackSpeedEnabled.Value)
                ModRecalculate.AttackSpeedRecalculation += this.RecalcAttackSpeed;
            if (IsRecalcMoveSpeedEnabled.Value)
                ModRecalculate.MoveSpeedRecalculation += this.RecalcMoveSpeed;
            if (IsRecalcJumpPowerEnabled.Value)
                ModRecalculate.JumpPower += this.RecalcJumpPower;

            Chat.AddMessage(string.Format("Lunar Power mod working! Current setting : {0}% stats per coin, {1} coins limit!",
                                                    Percentage.Value, CoinLimit.Value));
        }

        private void SetConfigWraps()
        {
            Percentage = this.Config.Wrap<int>("Percentages", "PercentagePerCoin",
                                    "Increase stats by x% for each lunar coin you have. Integral numbers only.", 5);

            // Any value of 0 or below leaves the coin count uncapped, because of the `> 0` test in
            // BonusCalc.
            CoinLimit = this.Config.Wrap<int>("Limits", "CoinLimit",
                                    "Set a limit to how many coins give stats. 0 for no limit.", 0);

            IsRecalcAttackSpeedEnabled = this.Config.Wrap<bool>("Enable/Disable", "AttackSpeed",
                                                                    "Enable or disable attack speed modification. Warning : this can make the game insanely hard.", false);
            IsRecalcDamageEnabled = this.Config.Wrap<bool>("Enable/Disable", "Damage",
                                                                    "Enable or disable damage modification", true);
            IsRecalcJumpPowerEnabled = this.Config.Wrap<bool>("Enable/Disable", "JumpPower",
                                                                    "Enable or disable jump power modification", false);
            IsRecalcMaxHealthEnabled = this.Config.Wrap<bool>("Enable/Disable", "MaxHealth",
                                                                    "Enable or disable max health modification", true);
            IsRecalcMoveSpeedEnabled = this.Config.Wrap<bool>("Enable/Disable", "MoveSpeed",
                                                                    "Enable or disable move speed modification", false);
            IsRecalcRegenEnabled = this.Config.Wrap<bool>("Enable/Disable", "Regen",
                                                                    "Enable or disable regen modification", true);
        }

        private float BonusCalc(float stat)
        {
            // The cache is refreshed whenever it differs from the current coin count. While the
            // cap applies, the cached value never equals the coin count, so it is re-read and
            // re-capped on every call.
            if (this.bonus == 0 || this.bonus != this.user.userProfile.coins)
            {
                this.bonus = this.user.userProfile.coins;
                if (CoinLimit.Value > 0 && this.bonus > CoinLimit.Value)
                {
                    this.bonus = CoinLimit.Value;
                }
            }
            // 100 / Percentage gives the coins needed for a +100% bonus. With 5% and 30 coins: 30
            // / 20 = 1.5, so a stat of 100 returns 150. With a cap of 10: 10 / 20 = 0.5, which
            // returns 50. A percentage of 0 divides to infinity, so the result is 0.
            return stat * (this.bonus / (100f / Percentage.Value));
        }

        private float RecalcMaxHealth(CharacterBody character)
        {
            if (this.user == null)
            {
                // The user is fetched lazily on first use rather than in Awake.
                this.user = LocalUserManager.GetFirstLocalUser();
            }
            // Health is scaled from the body's base value, not its current value.
            return this.BonusCalc(character.baseMaxHealth);
        }

        private float RecalcDamage(CharacterBody character)
        {
            if (this.user == null)
            {
                this.user = LocalUserManager.GetFirstLocalUser();
            }
            return this.BonusCalc(character.baseDamage);
        }

        private float RecalcRegen(CharacterBody character)
        {
            if (this.user == null)
            {
                this.user = LocalUserManager.GetFirstLocalUser();
            }
            return this.BonusCalc(character.baseRegen);
        }

        private float RecalcAttackSpeed(CharacterBody character)
        {
            if (this.user == null)
            {
                this.user = LocalUserManager.GetFirstLocalUser();
            }
            return this.BonusCalc(character.baseAttackSpeed);
        }

        private float RecalcMoveSpeed(CharacterBody character)
        {
            if (this.user == null)
            {
                this.user = LocalUserManager.GetFirstLocalUser();
            }
            return this.BonusCalc(character.baseMoveSpeed);
        }

        private float RecalcJumpPower(CharacterBody character)
        {
            if (this.user == null)
            {
                this.user = LocalUserManager.GetFirstLocalUser();
            }
            // All six handlers follow the same pattern and differ only in the base field they
            // read.
            return this.BonusCalc(character.baseJumpPower);
        }
    }
}
