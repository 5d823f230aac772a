/*
 * A BepInEx plugin that binds five config entries in Awake and, in Start, rewrites the
 * skill-variant arrays on the MageBody prefab's SkillLocator families. Because it edits the
 * prefab's families in place, the new order applies to every body later built from it. One path
 * runs only when the secret config matches a fixed code, both required plugins are loaded, and the
 * utility and special families are long enough. Otherwise a standard path moves one variant
 * between the utility and special slots, chosen by the two "Do Not Move" entries.
 */
using BepInEx;
using BepInEx.Configuration;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using System;
namespace Telmevik
{
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.groovesalad.GroovySkills", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.Egg.EggsSkills", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.nugget.ArtificerFrostSurge", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.telmevik.EruptionUtil", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.Borbo.ArtificerExtended", BepInDependency.DependencyFlags.SoftDependency)]


    [BepInPlugin("com.Telmevik.ArtiSkillSwap", "ArtiSkillSwap", "2.0.0")]
    public class ArtiSkillSwap : BaseUnityPlugin
    {
        /// <summary>
        /// Static so that Start can read what Awake bound; Unity calls Awake before Start, so they
        /// are set by then.
        /// </summary>
        public static ConfigEntry<bool> IonSpec { get; set; }
        public static ConfigEntry<bool> NoIon { get; set; }
        public static ConfigEntry<bool> FlameSprint { get; set; }
        public static ConfigEntry<bool> FreezeUtil { get; set; }
        public static ConfigEntry<string> AEMode { get; set; }
        public void Awake()
        {          
                FreezeUtil = base.Config.Bind<bool>("Skills", "Do Not Move Snapfreeze", false, "Enable if you want Snapfreeze in the utility slot.");
                IonSpec = base.Config.Bind<bool>("Skills", "Do Not Move Ion Surge", false, "Enable if you want Ion Surge in the Special slot");
                NoIon = base.Config.Bind<bool>("Skills", "Remove Ion Surge", false, "Enable to remove Ion Surge completely");
                FlameSprint = base.Config.Bind<bool>("Skills", "Flamethrower While Sprinting", false, "Allows flamethrower to be used during Ion Surge, and while sprinting. 'False' will cause Flamethrower to be wasted if used during Ion Surge.");
                // Start compares this with a fixed code; the default text never matches, so the
                // standard path runs.
                AEMode = base.Config.Bind<string>("Skills", "Secret Config", "Enter Code Here", "Requires Secret Code, Overrides other configs");



        }


        private void Start()
        {
            // These locals hide the static properties of the same names; later code reads the
            // plain bools.
            bool IonSpec = ArtiSkillSwap.IonSpec.Value;
            bool FreezeUtil = ArtiSkillSwap.FreezeUtil.Value;
            bool FlameSprint = ArtiSkillSwap.FlameSprint.Value;
            bool NoIon = ArtiSkillSwap.NoIon.Value;

            GameObject MageBodyPrefab = Resources.Load<GameObject>("prefabs/characterbodies/MageBody");

            SkillLocator SL = MageBodyPrefab.GetComponent<SkillLocator>();
            SkillFamily utility = SL.utility.skillFamily;
            SkillFamily special = SL.special.skillFamily;


            // Captured before any resize, so every later index and resize works from the original
            // counts.
            int utilen = utility.variants.Length;
            int specen = special.variants.Length;
            // Acts on whatever sits in special slot 0 before any swapping below.
            if (FlameSprint) special.variants[0].skillDef.canceledFromSprinting = false;



            // Gates the two paths: it stays false unless the code, both plugins and the length
            // checks all pass.
            bool EruptAvail = false;

            if ("pensive".Equals(AEMode.Value))
            {
                Debug.Log("Secret Code Accepted");
                //Extra Mod check for Art+ Useful Util Skills

                //Rebind Primaries and Secondaries
                SkillFamily primaries = SL.primary.skillFamily;
                SkillFamily secondaries = SL.secondary.skillFamily;

                int primen = primaries.variants.Length;
                int secen = secondaries.variants.Length;

                // PluginInfos is keyed by plugin GUID, so these report which soft dependencies
                // actually loaded.
                bool AEPresent = BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.Borbo.ArtificerExtended");
                bool EEPresent = BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.Telmevik.EruptionUtil");
                bool EggPresent = BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.Egg.EggsSkills");
                bool FrostPresent = BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.nugget.ArtificerFrostSurge");
                bool GroovePresent = BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.groovesalad.GroovySkills");
                if (EEPresent && AEPresent)
                {
                    // The code below reads utility[0..4] and special[0..2], so shorter families
                    // fall back to the standard path.
                    if (utilen >= 5 && specen >= 3)
                    {
                        EruptAvail = true;
                    }
                }
                else Debug.Log("Incorrect mods, reverting to standard operation");

                
                if (EruptAvail)
                {
                    bool FrostSurge = false;
                    // Shifts secondaries right by one and puts utility[1] in front: [A,B,C,D]
                    // becomes [U1,A,B,D]; slot 3 is left untouched for the moves below.
                    secondaries.variants[2] = secondaries.variants[1];
                    secondaries.variants[1] = secondaries.variants[0];
                    secondaries.variants[0] = utility.variants[1];
                    if (IonSpec)//Ion Surge/Erupt in Special
                    {
                        utility.variants[1] = secondaries.variants[3];

                        if (NoIon)
                        {
                            // utility[2] has not been overwritten yet here, so this copies its
                            // original skill.
                            special.variants[1] = utility.variants[2];
                        }
                    }
                    if (!IonSpec)
                    {
                        // Swaps through secondaries[3]: the old special[1] moves to utility[1],
                        // and secondaries[3] fills special[1].
                        utility.variants[1] = special.variants[1];
                        special.variants[1] = secondaries.variants[3];

                        if (NoIon)
                        {
                            // Taking utility[4] sets FrostSurge, which later shortens utility by
                            // one more and skips the Egg shift.
                            if (!FrostPresent && EggPresent)
                            {
                                utility.variants[1] = utility.variants[4];
                                FrostSurge = true;
                            }
                            else utility.variants[1] = utility.variants[2];

                        }

                    }

                    // Without FreezeUtil this is a three-way rotation: utility[0] goes to
                    // special[2], and special[2] goes to utility[2].
                    if (FreezeUtil) utility.variants[2] = utility.variants[0];
                    else
                    {
                        utility.variants[2] = special.variants[2];
                        special.variants[2] = utility.variants[0];
                    }

                    // Nothing has been resized yet, so utilen - 1 is still the last original
                    // utility variant.
                    utility.variants[0] = utility.variants[utilen - 1];

                    if (GroovePresent && secen > 4)
                    {
                        secondaries.variants[3] = secondaries.variants[secen - 1];
                    }




                    // Cursor for closing gaps: each step copies the next variant down one place.
                    // With Egg and Frost loaded and specen 3, utility[3] takes [4], then
                    // utility[4] takes [5].
                    int rearr = 3;
                    if (EggPresent && !FrostSurge)
                    {
                        utility.variants[rearr] = utility.variants[rearr + 1];
                        rearr += 1;
                    }
                    if (FrostPresent && specen == 3)
                    {
                        utility.variants[rearr] = utility.variants[rearr + 1];
                    }

                    if (FrostSurge) utilen -= 1;

                    //Removing Skills
                    Array.Resize<SkillFamily.Variant>(ref primaries.variants, primen - 3);
                    // Array.Resize keeps the leading elements, so these cuts drop the trailing
                    // duplicates left by the moves; primaries need at least three entries, or the
                    // negative size throws.
                    Array.Resize<SkillFamily.Variant>(ref secondaries.variants, secen - 1);
                    Array.Resize<SkillFamily.Variant>(ref utility.variants, utilen - 2);








                }
            }
            // Also runs after a rejected code or a failed plugin or length check in the branch
            // above.
            if (!EruptAvail)
            {

                //Freeze Skill/Utility
                if (!IonSpec && !FreezeUtil)
                {
                    // Uses a temporary extra special slot as scratch to swap special[1] and
                    // utility[0]: special [F,I,X] with utility [S,…] becomes [F,S,X] with [I,…].
                    Array.Resize<SkillFamily.Variant>(ref special.variants, specen + 1);
                    special.variants[specen] = special.variants[1];
                    special.variants[1] = utility.variants[0];
                    utility.variants[0] = special.variants[specen];
                    Array.Resize<SkillFamily.Variant>(ref special.variants, specen);
                }
                // special[1] is appended to utility, and the loop shifts later specials down: for
                // specen 3, special[1] takes special[2], and the resize drops the last slot.
                if (!IonSpec & FreezeUtil)
                {
                    Array.Resize<SkillFamily.Variant>(ref utility.variants, utilen + 1);
                    utility.variants[utilen] = special.variants[1];
                    if (specen > 2)
                    {
                        for (int i = specen; i > 2; i--)
                        { int n = specen - (i - 1); special.variants[n] = special.variants[n + 1]; }
                    }
                    Array.Resize<SkillFamily.Variant>(ref special.variants, specen - 1);
                }

                //Ion Skill/Utility
                if (IonSpec & !FreezeUtil)
                {
                    // Moving the only utility would leave that family empty, so one variant must
                    // remain.
                    if (utilen > 1)
                    {
                        Array.Resize<SkillFamily.Variant>(ref special.variants, specen + 1);
                        special.variants[specen] = utility.variants[0];
                        // Shifts utility left over the moved entry: [A,B,C] becomes [B,C,C], and
                        // the resize trims it to [B,C].
                        for (int i = utilen; i > 1; i--)
                        { int n = utilen - i; utility.variants[n] = utility.variants[n + 1]; }
                        Array.Resize<SkillFamily.Variant>(ref utility.variants, utilen - 1);
                    }
                    else Debug.Log("Invalid Config - Cannot have 0 utility skills");

                }
            }
        }
    }
}
