// Stand-in for Risk of Rain 2 (not the real game): the skill slots that the plug-in moves, and Artificer as
// the game ships her.
using System;
using System.Linq;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public class SkillLocator
    {
        public GenericSkill primary;
        public GenericSkill secondary;
        public GenericSkill utility;
        public GenericSkill special;
    }

    public class GenericSkill
    {
        public SkillFamily skillFamily;
    }

    public static class MageBody
    {
        public static readonly string[] Slots = { "primary", "secondary", "utility", "special" };
        private static SkillLocator skills;

        // Lays out Artificer afresh, as the game ships her, and serves her body at its path.
        public static void LayOut()
        {
            skills = new SkillLocator
            {
                primary = Slot("Flame Bolt", "Plasma Bolt"),
                secondary = Slot("Charged Nano-Bomb", "Cast Nano-Spear"),
                utility = Slot("Snapfreeze"),
                special = Slot("Flamethrower", "Ion Surge")
            };
            skills.special.skillFamily.variants[0].skillDef.canceledFromSprinting = true;
            Resources.Assets["prefabs/characterbodies/MageBody"] = new GameObject(skills);
        }

        // Adds another mod's skill at the end of a slot.
        public static void Add(string slot, string skill)
        {
            SkillFamily family = Family(slot);
            Array.Resize(ref family.variants, family.variants.Length + 1);
            family.variants[family.variants.Length - 1].skillDef = new SkillDef { skillName = skill };
        }

        // The skills in a slot, in order, marking those canceled from sprinting.
        public static string Describe(string slot)
        {
            return string.Join(", ", Family(slot).variants.Select(variant => variant.skillDef.skillName + (variant.skillDef.canceledFromSprinting ? " (canceled from sprinting)" : "")));
        }

        private static SkillFamily Family(string slot)
        {
            return ((GenericSkill)typeof(SkillLocator).GetField(slot).GetValue(skills)).skillFamily;
        }

        private static GenericSkill Slot(params string[] names)
        {
            return new GenericSkill { skillFamily = new SkillFamily { variants = names.Select(name => new SkillFamily.Variant { skillDef = new SkillDef { skillName = name } }).ToArray() } };
        }
    }
}

namespace RoR2.Skills
{
    public class SkillFamily
    {
        public Variant[] variants;

        /// <summary>
        /// Only skillDef is here, while the game's Variant also carries its unlock and its node in
        /// the loadout view.
        /// </summary>
        public struct Variant
        {
            public SkillDef skillDef;
        }
    }

    public class SkillDef
    {
        public string skillName;
        public bool canceledFromSprinting;
    }
}
