// Plays the host around ArtiSkillSwap: lays out Artificer, counts the mods named as loaded and adds their skills,
// starts the plug-in as BepInEx does, then prints Artificer's skills slot by slot.
using System;
using BepInEx.Bootstrap;
using RoR2;

public static class Program
{
    public static void Main(string[] args)
    {
        MageBody.LayOut();
        foreach (string arg in args)
        {
            // An argument "slot:skill" appends a skill, and splitting into at most 2 parts keeps
            // any later colon in the name.
            string[] parts = arg.Split(':', 2);
            if (parts.Length == 2)
            {
                MageBody.Add(parts[0], parts[1]);
            }
            else
            {
                Chainloader.PluginInfos[arg] = null;
            }
        }
        // This runs last, so the plug-in finds every added skill and every named mod.
        Chainloader.Start(typeof(Telmevik.ArtiSkillSwap));
        foreach (string slot in MageBody.Slots)
        {
            Console.WriteLine(slot + ": " + MageBody.Describe(slot));
        }
    }
}
