/*
 * Runs the LunarPower plugin against the stubs. Each test starts in an empty temporary working
 * folder with no stat hooks, may write a settings file, then runs Awake, sets the shared user's
 * coins and recalculates a body with fixed base stats.
 */
using System;
using System.IO;
using System.Reflection;
using PlexusUtils;
using RoR2;
using Xunit;

namespace LunarPower.Tests
{
    public class LunarPowerTests
    {
        private const string ConfigPath = "BepInEx/config/com.ixvitec.lunarpower.cfg";

        /// <summary>
        /// Registered once because LocalUserManager's list lasts the whole run and
        /// GetFirstLocalUser returns its first entry.
        /// </summary>
        private static readonly LocalUser User = new LocalUser();

        static LunarPowerTests()
        {
            LocalUserManager.AddUser(User);
        }

        public LunarPowerTests()
        {
            // A new folder per test means the relative settings path starts absent.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            foreach (EventInfo hook in typeof(ModRecalculate).GetEvents())
            {
                // Each Awake adds hooks to these static events, so clearing their backing fields
                // keeps earlier tests' hooks from adding again.
                typeof(ModRecalculate).GetField(hook.Name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }

        private static CharacterBody LoadAndRecalculate(uint coins)
        {
            LunarPower plugin = new LunarPower();
            typeof(LunarPower).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, null);
            User.userProfile.coins = coins;
            CharacterBody body = new CharacterBody { baseMaxHealth = 110, baseDamage = 12, baseRegen = 2.5f, baseAttackSpeed = 1, baseMoveSpeed = 7, baseJumpPower = 15 };
            ModRecalculate.RecalculateStats(body);
            return body;
        }

        [Fact]
        public void FirstLoadWritesDefaultsAndRaisesEnabledStats()
        {
            CharacterBody body = LoadAndRecalculate(10);

            string text = File.ReadAllText(ConfigPath);
            foreach (string entry in new[] { "PercentagePerCoin = 5", "CoinLimit = 0", "AttackSpeed = false", "Damage = true", "JumpPower = false", "MaxHealth = true", "MoveSpeed = false", "Regen = true" })
            {
                Assert.Contains(entry, text);
            }
            // With the defaults, 5% per coin times 10 coins is 50%, so 110 becomes 165, 12 becomes
            // 18 and 2.5 becomes 3.75, while disabled stats keep their base.
            Assert.Equal(new[] { 165f, 18f, 3.75f, 1f, 7f, 15f }, new[] { body.maxHealth, body.damage, body.regen, body.attackSpeed, body.moveSpeed, body.jumpPower });
        }

        [Fact]
        public void EditedFileChangesPercentageAndStats()
        {
            Directory.CreateDirectory("BepInEx/config");
            File.WriteAllText(ConfigPath, "[Percentages]\nPercentagePerCoin = 10\n[Enable/Disable]\nAttackSpeed = true\nDamage = false\n");

            CharacterBody body = LoadAndRecalculate(10);

            // 10% per coin times 10 coins doubles health and attack speed, and damage is off, so
            // it stays 12.
            Assert.Equal(new[] { 220f, 12f, 2f }, new[] { body.maxHealth, body.damage, body.attackSpeed });
        }

        [Fact]
        public void CoinLimitCapsCoinsAndFollowsTheirChange()
        {
            Directory.CreateDirectory("BepInEx/config");
            File.WriteAllText(ConfigPath, "[Limits]\nCoinLimit = 4\n");

            CharacterBody body = LoadAndRecalculate(10);
            // The limit of 4 caps the 10 coins at 20%, so 110 becomes 132.
            Assert.Equal(132f, body.maxHealth);

            User.userProfile.coins = 2;
            ModRecalculate.RecalculateStats(body);
            // With no new Awake, 2 coins give 10%, so 121, compared to 3 decimal places.
            Assert.Equal(121f, body.maxHealth, 3);
        }
    }
}
