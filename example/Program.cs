// The start: plays the host's part for one run, as the README describes.
using GoldenCubeTower;
using RimWorld;
using UnityEngine;
using Verse;

// Each flag in sliders takes the next argument as its drag, in the order power, storage, radius;
// any other argument is a pawn spec, so "--radius 20 ally@1,1" gives drags {null, null, 20} and
// one spawn.
string[] sliders = { "--power", "--storage", "--radius" };
float?[] drags = new float?[3];
List<string> spawns = new();
for (int i = 0; i < args.Length; i++)
    if (sliders.Contains(args[i]))
        drags[Array.IndexOf(sliders, args[i])] = float.Parse(args[++i]);
    else
        spawns.Add(args[i]);

// The mod folder is four levels above the build output; index 0 is the first Mod subclass that
// Start created.
Mod mod = Host.Start(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../..")))[0];
foreach (IngredientCount ingredient in DefDatabase<RecipeDef>.GetNamed("BuildGoldenCubeTower").ingredients)
    Console.WriteLine("Recipe: " + ingredient.count + " x " + ingredient.filter.AllowedThingDefs.Single().defName);

Console.WriteLine("\n== " + mod.SettingsCategory() + " ==");
// The drags are queued before drawing, so each slider the window draws dequeues one drag, and a
// null drag keeps that setting.
Array.ForEach(drags, Listing_Standard.Drags.Enqueue);
mod.DoSettingsWindowContents(new Rect());
mod.WriteSettings();

Map map = new();
ThingWithComps tower = GenSpawn.Spawn(ThingMaker.MakeThing(DefDatabase<ThingDef>.GetNamed("GoldenCubeTower")), map.Center, map);
// A spec such as "wild@3,-2" splits into a faction word and x, z offsets from the map center:
// "ally" gets a non-hostile faction, "wild" gets none, and any other word gets a hostile one,
// while "mech" also gets no mood.
Pawn[] pawns = spawns.Select(spawn => spawn.Split('@', ',')).Select(part => (Pawn)GenSpawn.Spawn(new Pawn
{
    Faction = part[0] == "ally" ? new Faction() : part[0] == "wild" ? null : new Faction { hostileToPlayer = true },
    needs = new() { mood = part[0] == "mech" ? null : new() },
}, map.Center + new IntVec3(int.Parse(part[1]), 0, int.Parse(part[2])), map)).ToArray();
Host.Tick(map, 60);

Console.WriteLine("\nTower power output: " + tower.GetComp<CompPowerPlant>().PowerOutput.ToString("N0") + " W, battery capacity: "
    + tower.GetComp<CompPowerBattery>().Props.storedEnergyMax.ToString("N0") + " Wd");
foreach ((string spawn, Pawn pawn) in spawns.Zip(pawns))
    Console.WriteLine(spawn + ": " + string.Join(", ", pawn.health.hediffSet.hediffs
        .Select(h => h.def.defName + " (speed factor " + ((HediffWithComps)h).TryGetComp<HediffComp_SpeedAdjustment>().speedFactor + ")")
        .Concat((pawn.needs.mood?.thoughts.memories.Memories ?? new()).Select(m => m.defName))));
