// Stand-in for the game, not the game itself: the Verse types that the mod and its start call, done plainly.
using System.Globalization;
using System.Xml.Linq;
using RimWorld;

namespace Verse;

public class Def { public string defName; }

public static class DefDatabase<T> where T : Def
{
    public static List<T> AllDefsListForReading = new();
    static DefDatabase() => Host.Resetting += AllDefsListForReading.Clear;
    public static void Add(T def) => AllDefsListForReading.Add(def);
    /// <summary>
    /// errorOnFail is ignored, so a missing defName gives null with no message, where the game logs
    /// an error before returning null.
    /// </summary>
    public static T GetNamed(string defName, bool errorOnFail = true) => AllDefsListForReading.Find(d => d.defName == defName);
}

public class ThingDef : Def { public Type thingClass = typeof(ThingWithComps); public List<CompProperties> comps = new(); }

public class CompProperties { public Type compClass; }

public class HediffDef : Def { public Type hediffClass = typeof(Hediff); public List<HediffCompProperties> comps = new(); }

public class HediffCompProperties : CompProperties { }

public class RecipeDef : Def { public List<IngredientCount> ingredients = new(); public ThingFilter fixedIngredientFilter; }

public class IngredientCount
{
    public ThingFilter filter;
    public float count;
    public void SetBaseCount(float count) => this.count = count;
}

public class ThingFilter
{
    public HashSet<ThingDef> AllowedThingDefs = new();
    public void SetAllow(ThingDef def, bool allow) => _ = allow ? AllowedThingDefs.Add(def) : AllowedThingDefs.Remove(def);
}

public class StaticConstructorOnStartupAttribute : Attribute { }

public static class Log { public static void Warning(string text) => Console.WriteLine("Warning: " + text); }

public struct IntVec3
{
    public int x, z;
    /// <summary>
    /// y is dropped, so every cell lies at height zero, while the game's IntVec3 keeps all three
    /// coordinates.
    /// </summary>
    public IntVec3(int x, int y, int z) => (this.x, this.z) = (x, z);
    public static IntVec3 operator +(IntVec3 a, IntVec3 b) => new IntVec3(a.x + b.x, 0, a.z + b.z);
    public bool InHorDistOf(IntVec3 o, float maxDist) => (x - o.x) * (x - o.x) + (z - o.z) * (z - o.z) <= maxDist * maxDist;
}

public class Map
{
    public List<ThingWithComps> things = new();
    public MapPawns mapPawns = new();
    /// <summary>
    /// A fixed cell, where the game derives Center from the map's size.
    /// </summary>
    public IntVec3 Center = new(125, 0, 125);
}

public class MapPawns { public List<Pawn> AllPawnsSpawned = new(); }

public class ThingWithComps
{
    private static int nextID;
    private int id = nextID++;
    public IntVec3 Position;
    public Map Map;
    public List<ThingComp> AllComps = new();
    public bool Spawned => Map != null;
    /// <summary>
    /// Adds the raw id, where the game adds a hash of the thing's id, so here things with
    /// consecutive ids fire on consecutive ticks.
    /// </summary>
    public bool IsHashIntervalTick(int interval) => (Host.TicksGame + id) % interval == 0;
    public T GetComp<T>() => AllComps.OfType<T>().FirstOrDefault();
}

public class ThingComp
{
    public ThingWithComps parent;
    public CompProperties props;
    public virtual void CompTick() { }
    public virtual void PostSpawnSetup(bool respawningAfterLoad) { }
}

public static class ThingMaker
{
    public static ThingWithComps MakeThing(ThingDef def)
    {
        ThingWithComps thing = (ThingWithComps)Activator.CreateInstance(def.thingClass);
        foreach (CompProperties props in def.comps)
        {
            ThingComp comp = (ThingComp)Activator.CreateInstance(props.compClass);
            (comp.parent, comp.props) = (thing, props);
            thing.AllComps.Add(comp);
        }
        return thing;
    }
}

public static class GenSpawn
{
    public static ThingWithComps Spawn(ThingWithComps thing, IntVec3 loc, Map map)
    {
        (thing.Position, thing.Map) = (loc, map);
        map.things.Add(thing);
        if (thing is Pawn pawn)
            map.mapPawns.AllPawnsSpawned.Add(pawn);
        thing.AllComps.ForEach(c => c.PostSpawnSetup(false));
        return thing;
    }
}

public class Pawn : ThingWithComps
{
    public Faction Faction;
    public Pawn_NeedsTracker needs = new();
    public Pawn_HealthTracker health = new();
}

public class Pawn_NeedsTracker { public Need_Mood mood = new(); }

public class Need_Mood { public ThoughtHandler thoughts = new(); }

public class ThoughtHandler { public MemoryThoughtHandler memories = new(); }

public class MemoryThoughtHandler
{
    public List<ThoughtDef> Memories = new();
    public void TryGainMemory(ThoughtDef def) { if (Memories.Count(m => m == def) < def.stackLimit) Memories.Add(def); }
}

public class Pawn_HealthTracker
{
    public HediffSet hediffSet = new();
    public PawnCapacitiesHandler capacities = new();
    public void AddHediff(Hediff hediff) { hediffSet.hediffs.Add(hediff); hediff.comps.ForEach(c => c.CompPostPostAdd(null)); }
    public void RemoveHediff(Hediff hediff) { hediffSet.hediffs.Remove(hediff); hediff.comps.ForEach(c => c.CompPostPostRemoved()); }
}

public class HediffSet
{
    public List<Hediff> hediffs = new();
    public Hediff GetFirstHediffOfDef(HediffDef def) => hediffs.Find(h => h.def == def);
}

public class PawnCapacitiesHandler { public bool dirty; public void Notify_CapacityLevelsDirty() => dirty = true; }

public struct DamageInfo { }

public class Hediff { public HediffDef def; internal List<HediffComp> comps = new(); }

public class HediffWithComps : Hediff { public T TryGetComp<T>() => comps.OfType<T>().FirstOrDefault(); }

public class HediffComp
{
    public Pawn Pawn { get; internal set; }
    public virtual void CompExposeData() { }
    public virtual void CompPostPostAdd(DamageInfo? dinfo) { }
    public virtual void CompPostPostRemoved() { }
}

public static class HediffMaker
{
    public static Hediff MakeHediff(HediffDef def, Pawn pawn)
    {
        Hediff hediff = (Hediff)Activator.CreateInstance(def.hediffClass);
        hediff.def = def;
        if (hediff is HediffWithComps)
            hediff.comps = def.comps.Select(p => (HediffComp)Activator.CreateInstance(p.compClass)).ToList();
        hediff.comps.ForEach(c => c.Pawn = pawn);
        return hediff;
    }
}

public class ModContentPack { }

public abstract class Mod
{
    private ModSettings settings;
    private string SettingsFile => Path.Combine(Host.ConfigFolder, GetType().Name + ".xml");

    public Mod(ModContentPack content) { }

    public T GetSettings<T>() where T : ModSettings, new()
    {
        settings = new T();
        // A new settings object is made and read from the file on every call, where the game keeps
        // the first one and returns it again.
        Scribe_Values.Run(false, File.Exists(SettingsFile) ? XElement.Load(SettingsFile) : new XElement("settings"), settings.ExposeData);
        return (T)settings;
    }

    public virtual void DoSettingsWindowContents(UnityEngine.Rect inRect) { }

    public virtual void WriteSettings()
    {
        Directory.CreateDirectory(Host.ConfigFolder);
        Scribe_Values.Run(true, new XElement("settings"), settings.ExposeData);
        Scribe_Values.node.Save(SettingsFile);
    }

    public virtual string SettingsCategory() => "";
}

public abstract class ModSettings { public virtual void ExposeData() { } }

public static class Scribe_Values
{
    private static bool saving;
    internal static XElement node;
    internal static void Run(bool save, XElement root, Action expose) { (saving, node) = (save, root); expose(); }

    public static void Look<T>(ref T value, string label, T defaultValue)
    {
        // Every value is written, where the game leaves out a value equal to its default unless
        // forced.
        if (saving)
            node.Add(new XElement(label, Convert.ToString(value, CultureInfo.InvariantCulture)));
        else
            value = node.Element(label) is XElement saved ? (T)Convert.ChangeType(saved.Value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
    }
}

// Draws the window as text. The caller queues the user's slider drags, null for none.
public class Listing_Standard
{
    public static Queue<float?> Drags = new();
    public void Begin(UnityEngine.Rect rect) { }
    public void End() { }
    public void Label(string label) => Console.WriteLine(label);
    public void Gap() => Console.WriteLine();
    public float Slider(float value, float min, float max) => Drags.Count > 0 && Drags.Dequeue() is float drag ? Math.Max(min, Math.Min(max, drag)) : value;
}
