// Stand-in for the game's classes (namespace RoR2): only what LunarPower reads, and what the
// game's part (the example) sets.
using System;
using System.Collections.Generic;

namespace RoR2
{
    public class CharacterBody
    {
        public float baseMaxHealth, baseDamage, baseRegen, baseAttackSpeed, baseMoveSpeed, baseJumpPower;

        public float maxHealth, damage, regen, attackSpeed, moveSpeed, jumpPower;
    }

    public class UserProfile
    {
        /// <summary>
        /// The player's lunar coins.
        /// </summary>
        public uint coins;
    }

    public class LocalUser
    {
        public UserProfile userProfile = new UserProfile();
    }

    public static class LocalUserManager
    {
        private static readonly List<LocalUser> users = new List<LocalUser>();

        public static void AddUser(LocalUser user)
        {
            users.Add(user);
        }

        public static LocalUser GetFirstLocalUser()
        {
            return users.Count > 0 ? users[0] : null;
        }
    }

    public static class Chat
    {
        /// <summary>
        /// Shows the line on the console, where the game shows it in its chat box.
        /// </summary>
        public static void AddMessage(string message)
        {
            Console.WriteLine(message);
        }
    }
}
