// Does the mod loader's and the game's part: loads the plugin, adds a local user holding the lunar
// coins given as the first argument, and has one body's stats recalculated.
using System;
using System.Reflection;
using PlexusUtils;
using RoR2;

LunarPower.LunarPower plugin = new LunarPower.LunarPower();
// Unity calls the plugin's private Awake by name.
typeof(LunarPower.LunarPower).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, null);

LocalUser user = new LocalUser();
user.userProfile.coins = args.Length > 0 ? uint.Parse(args[0]) : 0;
LocalUserManager.AddUser(user);

CharacterBody body = new CharacterBody
{
    baseMaxHealth = 110, baseDamage = 12, baseRegen = 2.5f, baseAttackSpeed = 1, baseMoveSpeed = 7, baseJumpPower = 15,
};
ModRecalculate.RecalculateStats(body);

Console.WriteLine($"max health {body.baseMaxHealth} -> {body.maxHealth}");
Console.WriteLine($"damage {body.baseDamage} -> {body.damage}");
Console.WriteLine($"regen {body.baseRegen} -> {body.regen}");
Console.WriteLine($"attack speed {body.baseAttackSpeed} -> {body.attackSpeed}");
Console.WriteLine($"move speed {body.baseMoveSpeed} -> {body.moveSpeed}");
Console.WriteLine($"jump power {body.baseJumpPower} -> {body.jumpPower}");
