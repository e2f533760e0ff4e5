// Stand-in for the game and its engine, not the game itself: the RimWorld and UnityEngine types called.
using Verse;

namespace UnityEngine
{
    public struct Rect { }
}

namespace RimWorld
{
    public class Faction
    {
        public static Faction OfPlayer = new();
        public bool hostileToPlayer;
        public bool HostileTo(Faction other) => other != this && (hostileToPlayer || other.hostileToPlayer);
    }

    public class ThoughtDef : Def
    {
        public int stackLimit = 1;
        public static ThoughtDef Named(string defName) => DefDatabase<ThoughtDef>.GetNamed(defName);
    }

    public class CompProperties_Power : CompProperties { public float basePowerConsumption; }

    public class CompPowerPlant : ThingComp
    {
        public float PowerOutput { get; set; }
        /// <summary>
        /// Output is set on every tick with no switch or breakdown check, unlike the game's power
        /// plant.
        /// </summary>
        public override void CompTick() => PowerOutput = -((CompProperties_Power)props).basePowerConsumption;
    }

    public class CompProperties_Battery : CompProperties { public float storedEnergyMax; }

    public class CompPowerBattery : ThingComp { public CompProperties_Battery Props => (CompProperties_Battery)props; }
}
